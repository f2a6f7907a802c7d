using System;
using EatMe.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    /// <summary>
    /// Clan chat room on the main page: the clan header with its announcement, the message list,
    /// the send field and the ticket request button.
    /// </summary>
    public class ClanChatRoomView : BasicView
    {
        [SerializeField]
        private Text clanNameValue;
        [SerializeField]
        private Text clanLevelValue;
        [SerializeField]
        private Text onlineValue;
        [SerializeField]
        private Button clanInfoButton;

        [SerializeField]
        private Text announcementValue;
        [SerializeField]
        private Button editAnnouncementButton;
        [SerializeField]
        private InputField announcementField;

        [SerializeField]
        private ScrollRect scrollRect;
        [SerializeField]
        private Transform msgParent;
        /// <summary>
        /// Marks the bottom of the visible list: a message at or above it counts as read.
        /// </summary>
        [SerializeField]
        private Transform readLine;
        [SerializeField]
        private Button moreButton;
        [SerializeField]
        private Text moreLabel;

        [SerializeField]
        private InputField msgField;
        [SerializeField]
        private Button sendButton;
        [SerializeField]
        private Text sendLabel;
        [SerializeField]
        private Button ticketButton;
        [SerializeField]
        private Text ticketLabel;

        [SerializeField]
        private CanvasGroup loadingView;

        /// <summary>
        /// Online members over all members, e.g. "3 / 25".
        /// </summary>
        private const string ONLINE_FORMAT = "{0} / {1}";

        public event Action ClanInfoButtonClicked;
        public event Action<string> SendButtonClicked;
        public event Action TicketButtonClicked;
        public event Action MoreButtonClicked;
        public event Action<string> AnnouncementEditSubmitted;
        public event Action ScrollValueChanged;

        private void Awake()
        {
            clanInfoButton.onClick.AddListener(OnClanInfoButtonClicked);
            editAnnouncementButton.onClick.AddListener(OnEditAnnouncementButtonClicked);
            sendButton.onClick.AddListener(OnSendButtonClicked);
            ticketButton.onClick.AddListener(OnTicketButtonClicked);
            moreButton.onClick.AddListener(OnMoreButtonClicked);
            scrollRect.onValueChanged.AddListener(OnScrollValueChanged);

            moreLabel.text = GetLocalization("Clan_Chat_More");
            sendLabel.text = GetLocalization("Clan_Chat_Send");
            ticketLabel.text = GetLocalization("Clan_Request_Ticket");

            announcementField.gameObject.SetActive(false);

            // Starts in the loading state until the controller reports the messages received.
            ShowLoadingView(true);
        }

        public Transform GetMsgParent()
        {
            return msgParent;
        }

        public float GetReadLineY()
        {
            return readLine.position.y;
        }

        /// <summary>
        /// Only the leader may edit the announcement, and a ticket can be asked for only while the
        /// player has no open request.
        /// </summary>
        public void UpdateBasicInfo(ClanInfoPD data)
        {
            clanNameValue.text = data.clanName;
            clanLevelValue.text = data.clanLevel.ToString("0");
            onlineValue.text = string.Format(ONLINE_FORMAT, data.clanOnlineCount, data.clanTotalMemberCount);
            announcementValue.text = data.clanAnnouncement;

            editAnnouncementButton.gameObject.SetActive(data.IsLeader);
            ticketButton.interactable = data.CanRequestTicket;
        }

        public void ShowLoadingView(bool flag)
        {
            SetCanvasGroupActive(loadingView, flag);
        }

        private void OnClanInfoButtonClicked()
        {
            if (ClanInfoButtonClicked != null)
            {
                ClanInfoButtonClicked();
            }
        }

        /// <summary>
        /// The field opens holding the current announcement; ending the edit submits it once.
        /// </summary>
        private void OnEditAnnouncementButtonClicked()
        {
            announcementField.onEndEdit.AddListener(OnAnnouncementEditSubmitted);

            announcementField.gameObject.SetActive(true);
            announcementField.text = announcementValue.text;
            announcementField.Select();
        }

        private void OnAnnouncementEditSubmitted(string value)
        {
            announcementField.onEndEdit.RemoveListener(OnAnnouncementEditSubmitted);
            announcementField.gameObject.SetActive(false);

            if (AnnouncementEditSubmitted != null)
            {
                AnnouncementEditSubmitted(value);
            }
        }

        /// <summary>
        /// An empty field sends nothing; a sent message clears the field.
        /// </summary>
        private void OnSendButtonClicked()
        {
            var msg = msgField.text;
            if (string.IsNullOrEmpty(msg))
            {
                return;
            }

            msgField.text = string.Empty;

            if (SendButtonClicked != null)
            {
                SendButtonClicked(msg);
            }
        }

        private void OnTicketButtonClicked()
        {
            if (TicketButtonClicked != null)
            {
                TicketButtonClicked();
            }
        }

        private void OnMoreButtonClicked()
        {
            if (MoreButtonClicked != null)
            {
                MoreButtonClicked();
            }
        }

        private void OnScrollValueChanged(Vector2 position)
        {
            if (ScrollValueChanged != null)
            {
                ScrollValueChanged();
            }
        }
    }
}
