/*
 * Bridges Unity UI widgets to plain Action callbacks for the join-request popup. Start wires the
 * two buttons and the input field, and the confirm button is enabled only while the message field
 * holds text. Every text change is also passed on through MessageFieldValueChanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using BranoVex.Util;

namespace EatMe.Clans {
    public class ClanJoinRequestPopupView : MonoBehaviour, IView {
        [SerializeField] private Text subjectLabel;
        [SerializeField] private Text messageLabel;
        [SerializeField] Button confirmButton;
        [SerializeField] private Text confirmLabel;
        [SerializeField] Button cancelButton;
        [SerializeField] private Text cancelLabel;
        [SerializeField] private InputField messageField;

        public Action ConfirmButtonClicked;
        public Action CancelButtonClicked;
        public Action<string> MessageFieldValueChanged;

        /// <summary>
        /// Reads the live InputField text, not a cached copy, so it reflects whatever is typed at
        /// the moment of the call.
        /// </summary>
        public string Message {
            get { return this.messageField.text; }
        }

        /// <summary>
        /// Listeners are added in Start rather than Awake, so clicks before the first frame are not
        /// forwarded.
        /// </summary>
        void Start() {
            this.confirmButton.onClick.AddListener(this.OnConfirmButtonClicked);
            this.cancelButton.onClick.AddListener(this.OnCancelButtonClicked);
            this.messageField.onValueChanged.AddListener(this.OnMessageFieldValueChanged);
            // Calling the handler with null disables the confirm button before any typing, and
            // MessageFieldValueChanged also receives null once at startup.
            this.OnMessageFieldValueChanged(null);
        }

        void OnConfirmButtonClicked() {
            if (this.ConfirmButtonClicked != null) {
                ConfirmButtonClicked();
            }
        }

        void OnCancelButtonClicked() {
            if (this.CancelButtonClicked != null) {
                CancelButtonClicked();
            }
        }

        void OnMessageFieldValueChanged(string value) {
            // An empty or null value disables confirm, so a request can't be sent with no message;
            // typing one character re-enables it.
            this.confirmButton.interactable = !string.IsNullOrEmpty(value);
            if (this.MessageFieldValueChanged != null) {
                MessageFieldValueChanged(value);
            }
        }
    }
}
