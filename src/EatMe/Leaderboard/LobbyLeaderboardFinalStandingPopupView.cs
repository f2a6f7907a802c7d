/*
 * Shows a final-standing leaderboard. The first three entries go into fixed top-three items and
 * the rest fill a pooled grid through the GridView base. When the local player's entry is drawn,
 * its item is remembered and the same data is written into a docked item at the bottom. Scroll
 * changes then show the dock only while the player's row lies below it. Close clicks and profile
 * requests from any row are re-raised as this view's events.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using TMPro;
using SmartLocalization;

using EatMe.Trophy;

namespace EatMe.Leaderboard
{
    public class LobbyLeaderboardFinalStandingPopupView : GridView<LobbyLeaderboardRankItemView, ITrophyLeadboardPlayerData>, BranoVex.Util.IView
    {
        public event Action OnCloseClickedEvent;

        public event Action<long> OnRequestProfilePopupEvent;

        #region Components
        public GameObject pooledGrid;
        public ScrollRect scrollView;

        public GameObject bottomPlayerDock;

        public Text rankText;
        public Text trophyText;
        public Text nameText;
        public Text finalStandingText;

        public Button closeBtn;

        public LobbyLeaderboardRankItemTop3View[] top3RankItems;

        /// <summary>
        /// Created in Awake from the grid's prefab under bottomPlayerDock, and shows the local
        /// player's row when that row is scrolled out of view.
        /// </summary>
        LobbyLeaderboardRankItemView bottomPlayerDockRankItem;

        /// <summary>
        /// Set by UpdateItem for the entry marked IsMyPlayer, which can also be a top-three item.
        /// While it is null, the dock's visibility is left unchanged.
        /// </summary>
        LobbyLeaderboardRankItemView playerRankItemInGrid;

        float rankItemHeight;
        #endregion

        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(OnCloseClicked);
            scrollView.onValueChanged.AddListener(OnScrollViewValueChanged);

            bottomPlayerDockRankItem = GameObjectUtil.InstantiatePrefabInChildren<LobbyLeaderboardRankItemView>(bottomPlayerDock, prefab);
            rankItemHeight = ((RectTransform)bottomPlayerDockRankItem.transform).rect.height;
            Localization();

            // Hooks the same profile event that RegisterEvents uses onto the fixed top-three
            // items.
            foreach (var item in top3RankItems)
            {
                RegisterEvents(item);
            }
        }

        void OnCloseClicked()
        {
            if (OnCloseClickedEvent != null)
            {
                OnCloseClickedEvent();
            }
        }

        void OnRequestProfilePopup(long playerId)
        {
            if (OnRequestProfilePopupEvent != null)
            {
                OnRequestProfilePopupEvent(playerId);
            }
        }

        private void Localization()
        {
            nameText.text = LanguageManager.Instance.GetTextValue("Name");
            rankText.text = LanguageManager.Instance.GetTextValue("Rank");
            trophyText.text = LanguageManager.Instance.GetTextValue("Trophy");
            finalStandingText.text = LanguageManager.Instance.GetTextValue("FinalStanding");
        }

        public void ShowLeaderboard(ITrophyLeadboardPlayerData[] items)
        {
            UpdateGrid(items);

            // Runs the dock visibility check once for the new content without waiting for a
            // scroll. The Vector2 argument is ignored.
            OnScrollViewValueChanged(Vector2.zero);
        }

        protected override void RegisterEvents(LobbyLeaderboardRankItemView item)
        {
            item.OnRequestViewProfileEvent += OnRequestProfilePopup;
        }

        protected override void UpdateGrid(ITrophyLeadboardPlayerData[] arr)
        {
            for (int i = 0; i < top3RankItems.Length; i++)
            {
                // With fewer than three entries, the spare top-three items are hidden. For
                // example, 2 entries show items 0 and 1 and hide item 2.
                var isActive = i < arr.Length;
                top3RankItems[i].gameObject.SetActive(isActive);

                if (isActive)
                {
                    UpdateItem(top3RankItems[i], arr[i]);
                }
            }

            var restPlayer = arr.ToList();
            // Min keeps RemoveRange in range. With 2 entries, both are removed and the grid gets
            // an empty array. With 10, the grid gets the last 7.
            var top3Count = Mathf.Min(3, restPlayer.Count);

            restPlayer.RemoveRange(0, top3Count);

            base.UpdateGrid(restPlayer.ToArray());
        }

        protected override void SetItemActive(LobbyLeaderboardRankItemView item, bool flag, int idx)
        {
            item.SetActive(flag);
            // Active items sit under grid and inactive ones are parked under pooledGrid. Setting
            // the sibling index keeps on-screen order matching data order.
            item.transform.SetParent(flag ? grid.transform : pooledGrid.transform, false);
            item.transform.SetSiblingIndex(idx);
        }

        protected override void UpdateItem(LobbyLeaderboardRankItemView item, ITrophyLeadboardPlayerData data)
        {
            // The docked item gets the same data, so it mirrors the player's row.
            if (data.IsMyPlayer)
            {
                playerRankItemInGrid = item;
                bottomPlayerDockRankItem.UpdateItem(data);
            }
            item.UpdateItem(data);
        }

        void OnScrollViewValueChanged(Vector2 vec2)
        {
            if (playerRankItemInGrid != null)
            {
                // Compares world-space bottom edges. A smaller y means the player's row sits below
                // the dock's edge, so the dock is shown in its place. Otherwise the dock is hidden
                // to avoid showing the row twice.
                var isPlayerRankItemBottomInvisible = playerRankItemInGrid.bottomWorldPos.y < bottomPlayerDockRankItem.bottomWorldPos.y;
                bottomPlayerDockRankItem.SetActive(isPlayerRankItemBottomInvisible);
            }
        }


    }
}
