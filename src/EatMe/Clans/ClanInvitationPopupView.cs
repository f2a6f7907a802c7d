/*
 * Shows an invitation with a localized subject and a message naming the inviter, and forwards
 * accept and decline clicks through two public delegates that the controller subscribes to.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using BranoVex.Util;
using Calleza.Packets;

namespace EatMe.Clans
{
    public class ClanInvitationPopupView : MonoBehaviour, IView
    {
        [SerializeField]
        private Text subjectValue;

        [SerializeField]
        private Text messageValue;

        [SerializeField]
        private Button acceptButton;

        [SerializeField]
        private Text acceptLabel;

        [SerializeField]
        private Button declineButton;

        [SerializeField]
        private Text declineLabel;

        public Action AcceptButtonClicked;
        public Action DeclineButtonClicked;

        private void Start()
        {
            acceptButton.onClick.AddListener(OnAcceptButtonClicked);
            declineButton.onClick.AddListener(OnDeclineButtonClicked);

            // The subject is set once in Start; only the message changes from one invitation to
            // the next.
            subjectValue.text = LanguageManager.Instance.GetTextValue("Clan_Invitation_Receive_Subject");
        }

        public void Overwrite(ClanInvitationPD data)
        {
            // data.name fills the localized template through string.Format, so the template must
            // be a valid format string or this throws FormatException.
            messageValue.text = string.Format(LanguageManager.Instance.GetTextValue("Clan_Invitation_Receive_Message"), data.name);
        }

        private void OnAcceptButtonClicked()
        {
            if (AcceptButtonClicked != null)
            {
                AcceptButtonClicked();
            }
        }

        private void OnDeclineButtonClicked()
        {
            if (DeclineButtonClicked != null)
            {
                DeclineButtonClicked();
            }
        }
    }
}
