/*
 * Runs the popup where the player types an id to invite. A confirm click parses the id from the
 * view, hides the popup, asks ClansService to invite that player and raises Confirmed; cancel
 * hides the popup and raises Canceled.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;
using BranoVex.Util;

namespace EatMe.Clans
{
    public class ClanInviteRequestPopupController : PopupViewController<ClanInviteRequestPopupController, ClanInviteRequestPopupView>
    {
        public Action Confirmed;
        public Action Canceled;

        /// <summary>
        /// Each handler runs when its button on the view is clicked.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            View.ConfirmButtonClicked += OnConfirmed;
            View.CancelButtonClicked += OnCanceled;
        }

        /// <summary>
        /// The id is read before Hide runs, while the View field still holds its text;
        /// an id that cannot be parsed keeps the popup open.
        /// </summary>
        protected virtual void OnConfirmed()
        {
            Debug.Log("[Invite Request] Confirmed.");

            long playerId;
            try
            {
                playerId = View.PlayerId;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException)
            {
                Debug.LogWarning("[Invite Request] Invalid player id.");
                return;
            }
            // Hide comes before the request and Confirmed after it, so Confirmed fires only once
            // an id has parsed and the request has gone out.
            Hide();
            SendInviteRequest(playerId);
            if (Confirmed != null)
            {
                Confirmed();
            }
        }

        private void SendInviteRequest(long playerId)
        {
            Debug.LogFormat("[Invite Request] Send Invitation to Player (ID: {0}).", playerId);
            Singleton<ClansService>.Instance.InvitePlayer(playerId);
        }

        protected virtual void OnCanceled()
        {
            Debug.Log("[Invite Request] Canceled.");

            // Cancel has no input to check, so it hides the popup on every call.
            Hide();

            if (Canceled != null)
            {
                Canceled();
            }
        }
    }
}
