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

            Hide();

            if (Accepted != null)
            {
                Accepted();
            }
        }

        protected virtual void OnDeclined()
        {
            Debug.Log("[Invitation] Declined.");

            Hide();

            if (Declined != null)
            {
                Declined();
            }
        }

        /// <summary>
        /// Accept and Decline both go through Hide, so Closed fires after every dismissal and
        /// before Accepted or Declined.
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
