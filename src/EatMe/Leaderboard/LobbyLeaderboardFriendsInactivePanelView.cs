/*
 * Panel listing friends who are not active. UpdateFriendsItems drops every entry whose state is
 * ACTIVE and hands the rest to the GridView base. Each row's remind click is re-raised with that
 * friend's player id. LobbyLeaderboardFriendsItem is the plain data record for one friend.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;


namespace EatMe.Leaderboard
{
    public class LobbyLeaderboardFriendsInactivePanelView : GridView<LobbyLeaderboardInactiveFriendItemView ,LobbyLeaderboardFriendsItem>
    {
        public event Action<long> OnRemindClickedEvent;
        public Text lastActivityText;
        public Text nameText;
        public Text actionText;

        public CanvasGroup canvasGroup;
        protected override void Awake()
        {
            base.Awake();
            Localization();
        }

        private void Localization()
        {
            lastActivityText.text = LanguageManager.Instance.GetTextValue("lastActivity");
            nameText.text = LanguageManager.Instance.GetTextValue("Name");
            actionText.text = LanguageManager.Instance.GetTextValue("action");
        }

        public void UpdateFriendsItems(LobbyLeaderboardFriendsItem[] items)
        {
            // Every non-ACTIVE state passes, and the row view decides per state whether the remind
            // button appears.
            var inactiveFriends = items.Where(item => item.state != LobbyLeaderboardFriendsState.ACTIVE).ToArray();
            UpdateGrid(inactiveFriends);
        }

        /// <summary>
        /// Each grid row forwards its remind click through this panel.
        /// </summary>
        protected override void RegisterEvents(LobbyLeaderboardInactiveFriendItemView item)
        {
            item.OnRemindClickedEvent += OnRemindClicked;
        }

        protected override void UpdateItem(LobbyLeaderboardInactiveFriendItemView item, LobbyLeaderboardFriendsItem data)
        {
            item.UpdateItem(data);
        }

        void OnRemindClicked(long playerId)
        {
            if (OnRemindClickedEvent != null)
            {
                OnRemindClickedEvent(playerId);
            }
        }

        /// <summary>
        /// Alpha hides the panel while the GameObject stays active. Disabling interactable and
        /// blocksRaycasts keeps the hidden panel from taking input.
        /// </summary>
        public void SetActive(bool flag)
        {
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }
    }

    /// <summary>
    /// State decides whether a friend is listed here (any state but ACTIVE) and whether a remind
    /// button shows (INACTIVE only).
    /// </summary>
    public class LobbyLeaderboardFriendsItem
    {
        public long playerId;

        public long lastActivityTicks;
        public string playerName;
        public LobbyLeaderboardFriendsState state;

        public string GetLastActivityTimeString()
        {
            return string.Empty;
        }
    }
}
