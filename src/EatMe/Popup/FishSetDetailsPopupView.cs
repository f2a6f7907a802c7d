/*
 * The details popup's view combines the evolution grid, three tabbed pages (customize, feed,
 * stats) and the back, bonus and statistic buttons. Child-view and button events are re-raised as
 * this view's own events for the controller. The controller's calls pass down to the matching
 * child views. Tabs work as toggle/page pairs set up by index in Awake, and OnToggleChanged shows
 * one pair and remembers it as currentPage.
 */
using System;
using EatMe.FishCollection;
using EatMe.Tutorial;
using EatMe.Util;
using Calleza.Packets;
using BranoVex.Util;
using UnityEngine.UI;

namespace EatMe.Popup
{
    public class FishSetDetailsPopupView : BasicView, IGetLobbyTutorialAction
    {
        public FishSetDetailsEvoGridView evoGridView;
        public Button bonusBtn;
		public Button statisticBtn;
        public Button backBtn;

        public ToggleButton customizeBtn;
        public ToggleButton feedBtn;
        public ToggleButton statsBtn;

        public FishSetInfoUnlockedView statsView;
        public FishSetDetailsFeedView feedView;
        public FishSetDetailsCustomizeView customizeView;

        /// <summary>
        /// These arrays run in parallel: toggles[i] controls pages[i], and each toggle's Id is set
        /// to i.
        /// </summary>
        private ToggleButton[] toggles;
        private BasicView[] pages;

        /// <summary>
        /// The most recently chosen tab. SetFishInfo falls back to it when given a negative page
        /// index. Until a tab is chosen it is 0, the customize page.
        /// </summary>
        private int currentPage;

        public event Action OnRequestClosePopup;
        public event Action OnRequestBonusInfo;
		public event Action OnRequestStatisticInfo;
        public event Action OnRequestResetFeedFoodEvent;
        public event Action OnRequestConfirmFeedFoodEvent;
        public event Action OnRankUpEvent;
        public event Action<short> OnRequestFeedItemEvent;
        public event Action<sbyte> OnEvloveFishIconClickedEvent;
        public event Action<sbyte, sbyte> OnEquipSkinClickedEvent;
        public event Action<sbyte, sbyte> OnBuySkinClickedEvent;

        private void Awake()
        {
            backBtn.onClick.AddListener(OnBackClicked);
            bonusBtn.onClick.AddListener(OnBonusClicked);
            statisticBtn.onClick.AddListener(OnStatisticClicked);

            // Child events pass through private handlers that raise this view's events only when a
            // listener is attached.
            this.feedView.OnRequestFeedItemEvent += OnRequestFeedItem;
            this.feedView.OnRequestResetFeedFoodEvent += OnRequestResetFeedFood;
            this.feedView.OnRequestConfirmFeedFoodEvent += OnRequestConfirmFeedFood;
            this.feedView.OnRankUpEvent += OnRankUp;

            this.evoGridView.OnEvloveFishIconClickedEvent += OnEvloveFishIconClicked;
            this.customizeView.OnBuySkinClickedEvent += OnBuySkinClicked;
            this.customizeView.OnEquipSkinClickedEvent += OnEquipSkinClicked;

            // The order sets the page indexes: 0 customize, 1 feed, 2 stats. The page number
            // passed to SetFishInfo selects by this order.
            pages = new BasicView[]{customizeView, feedView, statsView};
            toggles = new ToggleButton[]{customizeBtn, feedBtn, statsBtn};
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i].Id = i;
                toggles[i].OnClickedWithIdEvent += OnToggleChanged;
            }
        }

        private void OnRankUp()
        {
            if (OnRankUpEvent != null)
            {
                OnRankUpEvent();
            }
        }

        private void OnBuySkinClicked(sbyte fishId, sbyte skinId)
        {
            if (OnBuySkinClickedEvent != null)
            {
                OnBuySkinClickedEvent(fishId, skinId);
            }
        }

        private void OnEquipSkinClicked(sbyte fishId, sbyte skinId)
        {
            if (OnEquipSkinClickedEvent != null)
            {
                OnEquipSkinClickedEvent(fishId, skinId);
            }
        }

        private void OnRequestResetFeedFood()
        {
            if (OnRequestResetFeedFoodEvent != null)
            {
                OnRequestResetFeedFoodEvent();
            }
        }

        private void OnEvloveFishIconClicked(sbyte evoId)
        {
            if (OnEvloveFishIconClickedEvent != null)
            {
                OnEvloveFishIconClickedEvent(evoId);
            }
        }

        private void OnRequestConfirmFeedFood()
        {
            if (OnRequestConfirmFeedFoodEvent != null)
            {
                OnRequestConfirmFeedFoodEvent();
            }
        }

        private void OnRequestFeedItem(short templateId)
        {
            if (OnRequestFeedItemEvent != null)
            {
                OnRequestFeedItemEvent(templateId);
            }
        }

        /// <summary>
        /// Every toggle is set active or inactive, and null pages are skipped. An idx outside 0–2
        /// turns every toggle and page off.
        /// </summary>
        private void OnToggleChanged(int idx)
        {
            currentPage = idx;
            for (int i = 0; i < toggles.Length; i++)
            {
                toggles[i].SetToggleActive(i == idx);
            }

            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i] != null)
                {
                    pages[i].SetActive(i == idx);
                }
            }
        }

        private void OnBackClicked()
        {
            if (OnRequestClosePopup != null)
            {
                OnRequestClosePopup();
            }
        }

        private void OnBonusClicked()
        {
            if (OnRequestBonusInfo != null)
            {
                OnRequestBonusInfo();
            }
        }

        private void OnStatisticClicked()
        {
            if (OnRequestStatisticInfo != null)
            {
                OnRequestStatisticInfo();
            }
        }

        public void SetFishInfo(FishSet fishSet, sbyte evoId, int pageIdx)
        {
            // Child views get the fish data first. Then the grid highlights evoId, the stats page
            // shows that stage, and the tab is chosen. For example, pageIdx -1 keeps currentPage.
            UpdateFishSet(fishSet, evoId);
            evoGridView.SetSelected(evoId);
            statsView.UpdateView(fishSet.GetEvolutionInfo(evoId));
            OnToggleChanged(pageIdx >= 0 ? pageIdx : currentPage);
        }

        /// <summary>
        /// evoId defaults to 0. Refreshes that pass only the set, such as after a rank-up or skin
        /// change, show the customize view at evolution 0.
        /// </summary>
        public void UpdateFishSet(FishSet fishSet, sbyte evoId = 0)
        {
            evoGridView.UpdateFish(fishSet);
            feedView.SetFishDetails(fishSet);
            customizeView.SetFishData(fishSet, evoId);
        }

        public void UpdateFeedFoodItem(FeedFoodItem[] items)
        {
            feedView.UpdateFeedFoodItem(items);
        }

        public void FeedFoodForPending(int foodPoint)
        {
            feedView.FeedFoodForPending(foodPoint);
        }

        public void FeedFoodConfirm(int foodPoint)
        {
            feedView.FeedFoodConfirm(foodPoint);
        }

        public void FeedFoodReset()
        {
            feedView.FeedFoodReset();
        }

        public void OnPopupHide()
        {
            evoGridView.OnPopupHide();
            customizeView.OnPopupHide();
        }

        // ------- IGetLobbyTurorialAction -------

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            // Only the feeding steps resolve, through the feed page. Any other state returns null.
            switch (state)
            {
                case LobbyTutorialState.INTRO_ITEM_LIST_FOR_FEEDING:
                case LobbyTutorialState.INTRO_FEEDING_PROGRESS_BAR:
                case LobbyTutorialState.INTRO_FEEDING_BENIFIT:
                case LobbyTutorialState.TAP_FEED_ALL_ITEMS:
                case LobbyTutorialState.TAP_FEED_BUTTON:
                    return this.feedView.GetLobbyTutorialAction(state);
                default:
                    return null;
            }
        }

    }
}
