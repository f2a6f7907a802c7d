/*
 * Ticket-request part of a chat entry: it labels its donate button from localization and forwards
 * clicks as OnDonateClickedEvent.
 */
using System;

namespace EatMe.Clans
{
    public class ChatMsgTicketView : ChatMsgBaseView
    {
        public event Action OnDonateClickedEvent;

        protected override ChatMsgType msgType { get { return ChatMsgType.TICKET_REQUEST; } }

        public UnityEngine.UI.Button donateButton;
        public UnityEngine.UI.Text donateText;

        void Awake()
        {
            donateText.text = GetLocalization("donate");

            donateButton.onClick.AddListener(OnDonateClicked);
        }

        private void OnDonateClicked()
        {
            if (OnDonateClickedEvent != null)
            {
                OnDonateClickedEvent();
            }
        }
    }
}
