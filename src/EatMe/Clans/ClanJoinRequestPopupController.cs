/*
 * Runs a join-request popup: in Awake it subscribes to the view's confirm and cancel button
 * actions. Each choice logs, hides the popup and then invokes the matching public callback, if one
 * is set. Callers read the typed text through GetMessage, typically from inside Confirmed.
 */
using System;
using BranoVex.Util;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EatMe.Clans {
    public class ClanJoinRequestPopupController : PopupViewController<ClanJoinRequestPopupController, ClanJoinRequestPopupView> {
        public Action Confirmed;

        public Action Canceled;

        public string GetMessage() {
            return View.Message;
        }

        /// <summary>
        /// The base Awake runs first, presumably so that View is available before its button
        /// actions are subscribed.
        /// </summary>
        protected override void Awake() {
            base.Awake();
            this.View.ConfirmButtonClicked += this.OnConfirmed;
            this.View.CancelButtonClicked += this.OnCanceled;
        }

        /// <summary>
        /// The popup is hidden before Confirmed runs, so a handler that reopens it or reads
        /// GetMessage still sees the last typed text in the field.
        /// </summary>
        protected virtual void OnConfirmed() {
            Debug.Log("[Join Request] Confirmed.");
            this.Hide();
            if (this.Confirmed != null) {
                this.Confirmed();
            }
        }

        protected virtual void OnCanceled() {
            Debug.Log("[Join Request] Canceled.");
            this.Hide();
            if (this.Canceled != null) {
                this.Canceled();
            }
        }
    }
}
