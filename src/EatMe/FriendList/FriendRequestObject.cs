/*
 * One row in the incoming friend-request list. Accept or Reject raises an event with the
 * requester's id and then replaces both buttons with a coloured label naming the choice. SetData
 * brings the row back to its undecided state for new request data.
 */
using Calleza.Packets;
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FriendList
{
    public class FriendRequestObject : MonoBehaviour
    {
        public event Action<long> OnAcceptFriendRequest;
        public event Action<long> OnRejectFriendRequest;
        public event Action<long> OnRequestProfilePopup;

        public Text Name;
        public Text Activity;
        public Text ActionSelected;
        public Button AcceptButton;
        public Button RejectButton;
        public Button ProfileRequestButton;
        public Image backGround;

        public Color oddColor;
        public Color evenColor;

        /// <summary>
        /// Id passed with every event; set only by SetData.
        /// </summary>
        private long playerId;
        private string acceptString;
        private string declineString;

        void Awake()
        {
            AcceptButton.onClick.AddListener(AcceptButtonClicked);
			RejectButton.onClick.AddListener(RejectButtonClicked);
			ProfileRequestButton.onClick.AddListener(RequestProfilePopup);

			acceptString = LanguageManager.Instance.GetTextValue("Friend_accept");
			declineString = LanguageManager.Instance.GetTextValue("Friend_decline");
        }

        /// <summary>
        /// The label swap happens even when nobody is subscribed, so the row always reflects the
        /// click.
        /// </summary>
        void AcceptButtonClicked()
        {
            if (OnAcceptFriendRequest != null)
            {
                OnAcceptFriendRequest(playerId);
            }
            OnActionSelected(true);
        }

        void RejectButtonClicked()
        {
            if (OnRejectFriendRequest != null)
            {
                OnRejectFriendRequest(playerId);
            }
            OnActionSelected(false);
        }

        void RequestProfilePopup()
        {
            if (OnRequestProfilePopup != null)
            {
                OnRequestProfilePopup(playerId);
            }
        }

        /// <summary>
        /// Hides both buttons so a request can be answered only once from this row; green means
        /// accepted, red declined.
        /// </summary>
        void OnActionSelected(bool isAccepted)
        {
            AcceptButton.gameObject.SetActive(false);
            RejectButton.gameObject.SetActive(false);
            ActionSelected.gameObject.SetActive(true);

            ActionSelected.text = isAccepted ? acceptString : declineString;
            ActionSelected.color = isAccepted ? Color.green : Color.red;
        }

        /// <summary>
        /// Restores the buttons and hides the label, so a row that previously showed a choice
        /// becomes answerable again.
        /// </summary>
        public void SetData(FriendDataBasePD data)
        {
            AcceptButton.gameObject.SetActive(true);
            RejectButton.gameObject.SetActive(true);
            ActionSelected.gameObject.SetActive(false);
            // Alternating colour by sibling position: even indices use evenColor, odd ones
            // oddColor.
            backGround.color = transform.GetSiblingIndex()%2 == 0 ? evenColor : oddColor;

            Name.text = data.displayName;
            playerId = data.id;
            Activity.text = data.Activity.ToString();
        }
    }
}
