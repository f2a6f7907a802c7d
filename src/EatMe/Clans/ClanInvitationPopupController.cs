/*
 * Drives the clan invitation popup: Awake subscribes to the view's two buttons, Apply fills in the
 * inviter text, and each choice raises Accepted or Declined and then hides the popup.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using BranoVex.Util;
using Calleza.Packets;

namespace EatMe.Clans
{
    public class ClanInvitationPopupController : PopupViewController<ClanInvitationPopupController, ClanInvitationPopupView>
    {
        public Action Accepted;
        public Action Declined;
        public Action Closed;

        protected override void Awake()
        {
            base.Awake();
            View.AcceptButtonClicked += OnAccepted;
            View.DeclineButtonClicked += OnDeclined;
        }

        public void Apply(ClanInvitationPD data)
        {
            View.Overwrite(data);
        }

        protected virtual void OnAccepted()
        {
            Debug.Log("[Invitation] Accepted.");

            if (Accepted != null)
            {
                Accepted();
            }

            // Hide runs after the callback, so an Accepted subscriber still sees the popup open
            // and Closed fires last.
            Hide();
        }

        protected virtual void OnDeclined()
        {
            Debug.Log("[Invitation] Declined.");

            if (Declined != null)
            {
                Declined();
            }

            Hide();
        }

        /// <summary>
        /// Accept and Decline both go through Hide, so Closed fires after every dismissal and
        /// after Accepted or Declined.
        /// </summary>
        public override void Hide()
        {
            base.Hide();

            if (Closed != null)
            {
                Closed();
            }
        }
    }
}
