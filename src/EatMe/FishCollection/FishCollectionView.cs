/*
 * Collection screen view that sits between an outside controller and its parts: the fish scroll
 * list, the evolve panel, the top bar and the feed button. Awake subscribes to the events of those
 * parts, and each handler re-raises a matching public event, adding the scroll list's centered
 * item id where a fish must be named. Calls coming in are mostly forwarded to the parts.
 * UpdateEvolutionPanelView binds one FishSet at a time and redraws the panel and feed badge
 * whenever that set raises OnUpdated.
 */
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using BranoVex.Util;
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EatMe.FishCollection
{
    public class FishCollectionView : BasicView, IFishCollectionView, IView, IGetLobbyTutorialAction
    {
        public FishSetScrollview FishSetScrollview;
        public FishSetEvolvePanelView fishSetEvolvePanelView;
        public FishCollectionTopBarView topBar;

        public event Action<int> OnUpdateSelectedFishEvent;
        public event Action<sbyte, sbyte> OnEvloveFishIconClickedEvent;
        public event Action<sbyte, sbyte> OnCollectEvloveFishClickedEvent;
        public event Action<int> OnCenterItemMoveTweenCompletedEvent;
        public event Action OnBackClickedEvent;
        public event Action<int> OnFeedClickedEvent;
        
        public BubbleMsgViewData msgDataForFeedBtn;
        public Button feedBtn;
        public Text foodText;
        public CanvasGroup feedNotification;
        public TextMeshProUGUI feedNotificationText;
        public Transform FishSetParentTransform { get { return FishSetScrollview.myGrid.transform; } }

        public Transform ViewTransform { get { return transform; } }

        private const float SwitchPanelTimeInSec = 0.25f;
        
        /// <summary>
        /// The set currently shown in the evolve panel; UpdateEvolutionPanelView keeps exactly one
        /// OnUpdated subscription on it.
        /// </summary>
        private FishSet fishSet;

        private void Awake()
        {
            FishSetScrollview.OnCenterItemUpdatedEvent += OnUpdateSelectedFish;
            FishSetScrollview.OnCenterItemMoveTweenCompletedEvent += OnCenterItemMoveTweenCompleted;
            fishSetEvolvePanelView.OnEvloveFishIconClickedEvent += OnEvloveFishIconClicked;
            topBar.OnBackClickedEvent += OnBackClicked;
            feedBtn.onClick.AddListener(OnFeedClicked);

            foodText.text = GetLocalization("Collection_Food");
        }

        public void InitializeFishSetsScrollview()
        {
            FishSetScrollview.InitScrollview();
        }
        
        /// <summary>
        /// Shows or hides the evolve panel, scroll list and top bar together, without touching this
        /// view's own active state.
        /// </summary>
        public void SetGridActive(bool active)
        {
            fishSetEvolvePanelView.gameObject.SetActive(active);
            FishSetScrollview.SetActive(active);
            topBar.SetActive(active);
        }

        public void SetSelectedFish(int fishId)
        {
            FishSetScrollview.SelectItemById(fishId);
        }

        public bool IsItemAlreadyCenter(int fishId)
        {
            return fishId == FishSetScrollview.CenterItemId;
        }

        public void UpdateTopBarEvolutionsCount(int collectedEvolutions, int totalEvolutions)
        {
            topBar.UpdateTopBarEvolutionsCount(collectedEvolutions, totalEvolutions);
        }

        /// <summary>
        /// The intro, swipe and select steps are answered by the scroll list, the feed step gets a
        /// forced click on feedBtn with its bubble message, and any other state yields null.
        /// </summary>
        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            switch (state)
            {
                case LobbyTutorialState.INTRO_FISH_COLLECTION:
                case LobbyTutorialState.SWIPE_TO_CHANGE_FISH:
                case LobbyTutorialState.TAP_SELECT_FISH: return FishSetScrollview.GetLobbyTutorialAction(state);
                case LobbyTutorialState.TAP_FEED_FOOD: return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_CLICK, msgDataForFeedBtn, state, feedBtn);
            }

            return null;
        }

        private void OnUpdateSelectedFish(int index)
        {
            if (OnUpdateSelectedFishEvent != null)
                OnUpdateSelectedFishEvent(index);
        }

        /// <summary>
        /// Forwards the centered item id at the moment the move tween ends, so listeners learn
        /// which fish the scroll settled on.
        /// </summary>
        private void OnCenterItemMoveTweenCompleted()
        {
            if (OnCenterItemMoveTweenCompletedEvent != null)
                OnCenterItemMoveTweenCompletedEvent(FishSetScrollview.CenterItemId);
        }

        /// <summary>
        /// Rebinds the same set, which drops and re-adds the handler and then redraws the panel and
        /// feed badge.
        /// </summary>
        private void OnFishSetUpdated()
        {
            UpdateEvolutionPanelView(fishSet);
        }

        /// <summary>
        /// Requires a non-null set. The previous set's handler is removed first so an older set can
        /// no longer redraw the panel. The badge shows only when at least one food kind can feed;
        /// for example, two qualifying item kinds show 2.
        /// </summary>
        public void UpdateEvolutionPanelView(FishSet fishSet)
        {
            if (this.fishSet != null)
                this.fishSet.OnUpdated -= OnFishSetUpdated;

            this.fishSet = fishSet;
            fishSet.OnUpdated += OnFishSetUpdated;

            fishSetEvolvePanelView.UpdateFishSet(fishSet);

            SetCanvasGroupActive(feedNotification, fishSet.NumbersOfFood4Feed > 0);

            feedNotificationText.text = fishSet.NumbersOfFood4Feed.ToString();
        }

        /// <summary>
        /// Hiding also calls ShowLobby(false) on the evolve panel; showing does not call it.
        /// </summary>
        public override void SetActive(bool active)
        {
            base.SetActive(active);

            // hide others
            if (!active)
                fishSetEvolvePanelView.ShowLobby(active);
        }
        
        public void UpdateFishCardDatas(FishSet[] fishSets)
        {
            FishSetScrollview.UpdateScrollviewItems(fishSets);
        }

        public void SetFishSetViewSelectButtonDimOut(bool dimout)
        {
            FishSetScrollview.SetFishSetViewSelectButtonDimOut(dimout);
        }

        private void OnEvloveFishIconClicked(sbyte fishId, sbyte evolution)
        {
            if (OnEvloveFishIconClickedEvent != null)
                OnEvloveFishIconClickedEvent(fishId, evolution);
        }

        private void OnBackClicked()
        {
            if (OnBackClickedEvent != null)
                OnBackClickedEvent();
        }

        /// <summary>
        /// Feeding is requested for the fish currently centered in the scroll list, not for a
        /// separately selected one.
        /// </summary>
        private void OnFeedClicked()
        {
            if (OnFeedClickedEvent != null)
                OnFeedClickedEvent(FishSetScrollview.CenterItemId);
        }
    }
}
