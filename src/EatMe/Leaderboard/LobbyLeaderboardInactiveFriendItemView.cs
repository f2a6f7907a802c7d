/*
 * One row in the inactive friends list. It shows a friend's name and last-activity text and keeps
 * the player id for the remind button's event. That button shows only for friends in the INACTIVE
 * state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;


namespace EatMe.Leaderboard
{
    public class LobbyLeaderboardInactiveFriendItemView : MonoBehaviour
    {
        public event Action<long> OnRemindClickedEvent;

        public Image background;
        public Text lastActivityText;
        public Text playerName;
        public Text waitingText;
        public Text remindText;
        public Button remindBtn;
        public Color[] bgColors;

        /// <summary>
        /// Copied from the data in UpdateItem, so a remind click before the first update reports 0.
        /// </summary>
        long playerId;

        void Awake()
        {
            remindBtn.onClick.AddListener(OnClicked);
            waitingText.text = LanguageManager.Instance.GetTextValue("waiting");
            remindText.text = LanguageManager.Instance.GetTextValue("remind");
        }

        void OnClicked()
        {
            if (OnRemindClickedEvent != null)
            {
                OnRemindClickedEvent(playerId);
            }
        }

        public void UpdateItem(LobbyLeaderboardFriendsItem item)
        {
            playerId = item.playerId;
            playerName.text = item.playerName;
            lastActivityText.text = item.GetLastActivityTimeString();
            remindBtn.gameObject.SetActive(item.state == LobbyLeaderboardFriendsState.INACTIVE);
            // Alternates row colour by position among siblings. Index 4 uses bgColors[0] and index
            // 5 uses bgColors[1], so bgColors needs at least two entries.
            background.color = bgColors[transform.GetSiblingIndex() % 2];
        }

    }
}
