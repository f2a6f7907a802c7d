/*
 * Carries each reward that came out of an opened fish bowl and controls the popup that shows them.
 * Apply must run before Show: it stores the rewards, bowl rarity and region, and queues a
 * social-share prompt for each new or ranked-up fish. Show defers itself through QueueShow while
 * the challenge level-up popup is up, and otherwise hands the stored data to the view. The view's
 * close, feed and tutorial requests are routed to Hide, the fish page with its feeding popup, and
 * a lobby tutorial controller.
 */
using UnityEngine;
using System.Collections;
using EatMe.UI.Lobby_2_0;
using BranoVex.Util;
using EatMe.FishBowl;
using Calleza.Enums;
using EatMe.Tutorial;
using System;
using System.Collections.Generic;
using Calleza.Packets;
using EatMe.Scripts.Util;
using EatMe.Social;
using EatMe.FishCollection;
using Assets.EatMe.Scripts;
using Debug = BranoVex.Util.Debug;

namespace EatMe.FishBowl
{
    /// <summary>
    /// The meaning of ExtraValue depends on Type. For items it is a template id, for event items an
    /// item id, and for fish the key passed to GetCollectedFish.
    /// </summary>
    public class FishBowlRewardData
    {
        public FishBowlRewardType Type;
        public int ExtraValue;
        public int Count;
        public int BeforeRewardCount;
        public int NextLevelAmount;

        public int AfterRewardCount { get { return BeforeRewardCount + Count; } }
        public int TemplateId { get { return ExtraValue; } }
        /// <summary>
        /// For ordinary items the template id is divided by ten and floored, so 1234 gives item
        /// 123. Event items use ExtraValue as it is.
        /// </summary>
        public int ItemId { get { return IsEventItem ? ExtraValue : Mathf.FloorToInt(TemplateId / 10f); } }
        /// <summary>
        /// Items take the last digit of the template id, so 1234 gives (Rarity)4. Fish take their
        /// type's rarity, and every other reward gives (Rarity)0.
        /// </summary>
        public Rarity rarity { get { return (Rarity)(IsItem ? TemplateId % 10 : IsFish ? (int)Type.GetRarity() : 0); } }
        public bool IsCurrency { get { return Type == FishBowlRewardType.GOLD || Type == FishBowlRewardType.PREMIUM_CURRENCY; } }
        public bool IsTicket { get { return Type == FishBowlRewardType.TOURNAMENT_TICKET; } }
        public bool IsItem { get { return Singleton<FishBowlService>.Instance.IsItem(Type); } }
        public bool IsFish { get { return Singleton<FishBowlService>.Instance.IsFish(Type); } }
        public bool IsFeedingFish { get { return Singleton<FishBowlService>.Instance.IsFishFeeding(Type); } }
        public bool IsEventItem { get { return Type == FishBowlRewardType.EVENT_ITEM; } }

        /// <summary>
        /// These read fishSet, which asks FishCollectionService again on every access. The IsFish
        /// check comes first, so non-fish rewards never touch the null fishSet.
        /// </summary>
        public bool IsNewFish { get { return IsFish && fishSet.IsNewFish; } }
        public bool IsFishRarityUp { get { return IsFish && fishSet.IsRarityUp; } }
        public bool IsFishRankUp { get { return IsFish && fishSet.IsRankUp; } }
        public string FishName { get { return IsFish ? fishSet.Name : string.Empty; } }

        public FishSet fishSet { get { return IsFish ? Singleton<FishCollectionService>.Instance.GetCollectedFish(ExtraValue) : null; } }
    }

    public class FishBowlRewardPopupController : PopupViewController<FishBowlRewardPopupController, IFishBowlRewardPopupView>
    {
        private FishBowlRarity rarity;
        private sbyte regionId;
        /// <summary>
        /// Set only by Apply; Show passes this, rarity and regionId to the view.
        /// </summary>
        private FishBowlRewardData[] rewards;
        private LobbyTutorialActionController tutorial;
        private LobbyTutorialState tutorialState;

        public event System.Action OnFishBowlRewardPopupCloseEvent;

        protected override void Awake()
        {
            base.Awake();

            View.OnRequestClose += OnRequestClosePopup;
            View.OnRequestLobbyTutorial += OnRequestShowLobbyTutorial;
            View.OnRequestFeedFish += OnRequestFeedFish;
            Debug.LogFormat("[FishBowlRewardPopupController] Awake");
        }

        /// <summary>
        /// A region of -1 is stored when the caller gives none.
        /// </summary>
        public void Apply(FishBowlRewardData[] rewards, FishBowlRarity fishBowlRarity, sbyte region = -1)
        {
            this.rewards = rewards;
            rarity = fishBowlRarity;
            regionId = region;

            var newFishes = Array.FindAll(rewards, d => d.IsFish);
            foreach (var newFish in newFishes)
            {
                // The else-if means a fish that is both new and ranked up is shared only as
                // unlocked. Each matching fish queues its own share and prompt.
                if (newFish.IsNewFish)
                {
                    Singleton<SocialShareService>.Instance.Insert(SocialShareSubject.FishUnlocked, new sbyte[] { newFish.fishSet.FishId });
                    Singleton<SocialShareService>.Instance.Prompt(true);
                }
                else if (newFish.IsFishRankUp)
                {
                    Singleton<SocialShareService>.Instance.Insert(SocialShareSubject.FishRankUp, new sbyte[] { newFish.fishSet.FishId, newFish.fishSet.Rank });
                    Singleton<SocialShareService>.Instance.Prompt(true);
                }
            }

            Debug.LogFormat("[FishBowlRewardPopupController] Apply : {0} | {1}", rewards.Length, fishBowlRarity);
        }

        public override void Show()
        {
            // While the challenge level-up popup is shown, showing is deferred through QueueShow.
            // The data stored by Apply stays in place for later.
            if (ChallengeLevelUpPopupController.Instance.isPopupShown)
            {
                Debug.LogFormat("[FishBowlRewardPopupController] Queue Show");
                QueueShow();
                return;
            }
            else
            {
                Debug.LogFormat("[FishBowlRewardPopupController] Exhibit and Show");
                base.Show();
                // The view is filled only after base.Show, and Exhibit runs last.
                View.UpdateRewards(rewards, rarity, regionId);
                View.Exhibit();
            }
        }

        public override void Hide()
        {
            base.Hide();
            // Raised on every Hide, including one reached through the view's close request.
            if (OnFishBowlRewardPopupCloseEvent != null)
                OnFishBowlRewardPopupCloseEvent();
        }

        /********************************************
         *  IListener
         ********************************************/

        #region IListener
        protected void OnRequestFeedFish()
        {
            // Switches the lobby to the fish page before opening the feeding popup.
            Singleton<LobbyController>.Instance.ChangePageFromOutside(PageType.FISHES);
            Singleton<FishCollectionController>.Instance.ShowFeedingPopup();
        }

        protected void OnRequestClosePopup()
        {
            Hide();
        }

        protected void OnRequestShowLobbyTutorial(LobbyTutorialAction action)
        {
            // The tutorial controller is built from the first action only; later actions reuse it
            // and only update tutorialState.
            if (tutorial == null)
            {
                tutorial = new LobbyTutorialActionController(action);
                tutorial.OnActionDoneEvent += OnActionDone;
            }
            tutorialState = action.tutorialState;
            tutorial.Show(action);
            tutorial.BringToFront();
        }

        protected void OnActionDone()
        {
        }

        public override void OnAndroidBackButtonClicked()
        {
            // While the tutorial locks input, the back button only requests exit and the popup
            // stays open. Otherwise the view is force-closed before the base handling runs.
            if (tutorial != null && tutorial.isLockedInput)
            {
                MonoSingleton<ServiceBackButton>.Instance.OnRequestExit();
                return;
            }

            View.ForceClosePopup();

            base.OnAndroidBackButtonClicked();
        }

        #endregion
    }
}
