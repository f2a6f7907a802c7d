/*
 * Panel shown while the friends leaderboard is locked. It lists reward templates in a grid, fills
 * a localized unlock message with the number of friends required, shows progress as current over
 * required friends, and re-raises the add-friend click. UpdateLockedView needs Awake to have run
 * first, because the unlock message format is only loaded there.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Calleza.Packets;
using EatMe.Util;
using TMPro;
using SmartLocalization;

namespace EatMe.Leaderboard
{
    public class LobbyLeaderboardFriendsLockedPanelView : GridView<RewardImageView, FishBowlTemplate>
    {
        public event Action OnAddFriendClickedEvent;

        public Text titleText;
        public Text unlockMsgText;
        public Text youHaveText;
        public TextMeshProUGUI friendCountText;
        public Text addFriendText;
        public Button addFriendBtn;
        public CanvasGroup canvasGroup;


        /// <summary>
        /// Localized format string loaded in Localization and used by String.Format with the
        /// required friend count as its only argument.
        /// </summary>
        string unlockMsgFormat;
        /// <summary>
        /// Example: 3 friends of 5 needed gives "3 / 5".
        /// </summary>
        const string FRIEND_COUNT_FORMAT = "{0} / {1}";
        protected override void Awake()
        {
            base.Awake();
            addFriendBtn.onClick.AddListener(OnAddFriendClicked);

            Localization();
        }

        private void Localization()
        {
            titleText.text = LanguageManager.Instance.GetTextValue("Leaderboard_FriendLocked_Title");
            youHaveText.text = LanguageManager.Instance.GetTextValue("Leaderboard_FriendLocked_YouHave");
            addFriendText.text = LanguageManager.Instance.GetTextValue("Leaderboard_FriendLocked_AddMoreFriend");
            unlockMsgFormat = LanguageManager.Instance.GetTextValue("Leaderboard_FriendLocked_UnlockMsg");
        }
        protected void OnAddFriendClicked()
        {
            if (OnAddFriendClickedEvent != null)
            {
                OnAddFriendClickedEvent();
            }
        }

        /// <summary>
        /// Fills the reward grid, the unlock message and the progress count from one call, so all
        /// three stay in step.
        /// </summary>
        public void UpdateLockedView(int currFriendCount, int totalFriendNeeds, FishBowlTemplate[] rewards)
        {
            UpdateGrid(rewards);
            UpdateUnlockMsg(totalFriendNeeds);
            UpdateFriendCountText(currFriendCount, totalFriendNeeds);
        }

        protected override void UpdateItem(RewardImageView item, FishBowlTemplate data)
        {
            item.SetRewardData(data);
        }

        protected void UpdateUnlockMsg(int totalFriendNeeds)
        {
            unlockMsgText.text = String.Format(unlockMsgFormat, totalFriendNeeds);
        }

        protected void UpdateFriendCountText(int currFriendCount, int totalFriendNeeds)
        {
            friendCountText.text = String.Format(FRIEND_COUNT_FORMAT, currFriendCount, totalFriendNeeds);
        }

        /// <summary>
        /// Alpha hides the panel without deactivating it. Interactable and blocksRaycasts follow
        /// the flag so the hidden panel ignores input.
        /// </summary>
        public void SetActive(bool flag)
        {
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }
    }
}
