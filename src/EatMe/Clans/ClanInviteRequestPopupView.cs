/*
 * Collects a player id as text and exposes it as a long, keeping the confirm button disabled while
 * the field is empty and relaying each edit to PlayerIdFieldValueChanged.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using BranoVex.Util;

namespace EatMe.Clans
{
    public class ClanInviteRequestPopupView : MonoBehaviour, IView
    {
        [SerializeField]
        private Text subjectLabel;

        [SerializeField]
        private Text playerIdLabel;

        [SerializeField]
        private InputField playerIdField;

        [SerializeField]
        private Button confirmButton;

        [SerializeField]
        private Text confirmLabel;

        [SerializeField]
        private Button cancelButton;

        [SerializeField]
        private Text cancelLabel;

        public Action ConfirmButtonClicked;
        public Action CancelButtonClicked;
        public Action<string> PlayerIdFieldValueChanged;

        /// <summary>
        /// Parsed on every read, not cached: "12a" or an empty field throws FormatException, and a
        /// number past long's range such as 99999999999999999999 throws OverflowException; the
        /// controller catches both.
        /// </summary>
        public long PlayerId
        {
            get
            {
                return long.Parse(playerIdField.text);
            }
        }

        private void Start()
        {
            confirmButton.onClick.AddListener(OnConfirmButtonClicked);
            cancelButton.onClick.AddListener(OnCancelButtonClicked);
            playerIdField.onValueChanged.AddListener(OnPlayerIdFieldValueChanged);
            // Runs the handler once with an empty string, so confirm starts disabled and listeners
            // get an initial value whatever the field holds.
            OnPlayerIdFieldValueChanged(string.Empty);
        }

        private void OnConfirmButtonClicked()
        {
            if (ConfirmButtonClicked != null)
            {
                ConfirmButtonClicked();
            }
        }

        private void OnCancelButtonClicked()
        {
            if (CancelButtonClicked != null)
            {
                CancelButtonClicked();
            }
        }

        private void OnPlayerIdFieldValueChanged(string value)
        {
            // Only emptiness is checked here; non-numeric text still enables confirm and is
            // rejected when PlayerId is parsed.
            confirmButton.interactable = !string.IsNullOrEmpty(value);

            if (PlayerIdFieldValueChanged != null)
            {
                PlayerIdFieldValueChanged(value);
            }
        }
    }
}
