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

        protected override void Awake()
        {
            base.Awake();
            View.ConfirmButtonClicked += OnConfirmed;
            View.CancelButtonClicked += OnCanceled;
        }

        /// <summary>
        /// Hide runs before the id is read; this relies on the View field still holding its text
        /// after the popup is hidden.
        /// </summary>
        protected virtual void OnConfirmed()
        {
            Debug.Log("[Invite Request] Confirmed.");

            Hide();
            long playerId = View.PlayerId;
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

            Hide();

            if (Canceled != null)
            {
                Canceled();
            }
        }
    }
}
