/*
 * Feeding tab that combines the food item grid, the benefit grid and the feeding progress view.
 * Events from the children are re-raised outward, and feed calls from outside are passed to the
 * feeding view. SetFishDetails pushes a fish into the feeding view and builds the benefit list.
 * Each feeding tutorial state goes to the child that owns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EatMe.Tutorial;
using EatMe.Util;
using Calleza.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FishCollection
{
    public class FishSetDetailsFeedView : BasicView, IGetLobbyTutorialAction
    {
#pragma warning disable
        public FishSetDetailsFeedItemGridView itemGridView;
        public FishSetDetailsBenifitGridView benifitGridView;
        public FishSetDetailsFeedingView feedingView;
#pragma warning restore
        public event Action<short> OnRequestFeedItemEvent;
        public event Action OnRequestResetFeedFoodEvent;
        public event Action OnRequestConfirmFeedFoodEvent;
        public event Action OnRankUpEvent;

        #region Client Methods

        private void Awake()
        {
            itemGridView.OnRequestFeedItemEvent += OnRequestFeedItem;
            feedingView.OnRequestResetFeedEvent += OnRequestResetFeed;
            feedingView.OnRequestCofirmFeedEvent += OnRequestCofirmFeed;
            feedingView.OnRankUpEvent += OnRankUp;
        }

        private void OnRankUp()
        {
            if (OnRankUpEvent != null)
            {
                OnRankUpEvent();
            }
        }

        private void OnRequestFeedItem(short templateId)
        {
            if (OnRequestFeedItemEvent != null)
            {
                OnRequestFeedItemEvent(templateId);
            }
        }

        private void OnRequestCofirmFeed()
        {
            if (OnRequestConfirmFeedFoodEvent != null)
            {
                OnRequestConfirmFeedFoodEvent();
            }
        }

        private void OnRequestResetFeed()
        {
            if (OnRequestResetFeedFoodEvent != null)
            {
                OnRequestResetFeedFoodEvent();
            }
        }

        /// <summary>
        /// The feeding view is reset first, which also clears any queued feed total.
        /// </summary>
        public void SetFishDetails(FishSet fishSet)
        {
            feedingView.SetFishData(fishSet);
            // While feeding is available, NONE entries are dropped from the next-rank bonuses,
            // because NONE is used for the max-level row added below. Otherwise the list is empty,
            // and the benefit grid shows its message instead.
            var bonuses = (fishSet.FeedingAvailable ? fishSet.GetNextRankBonuses().Where((bonus) => bonus.bonusType != BonusType.NONE).ToList() : new List<FishBonusInfo>());
            
            if (fishSet.FeedingAvailable)
            {
                // Extra row for the max levels the next rank adds; if the next rank's maxLevel is
                // 40 and the current rank's is 30, bonusMod is 10 and the row shows "+10".
                var allocatedBonusForMaxLevel = new FishBonusInfo 
                {
                    bonusType = BonusType.NONE,
                    bonusMod = fishSet.GetRankInfo(fishSet.Rank + 1).maxLevel - fishSet.RankMaxLevel,
                };

                bonuses.Add(allocatedBonusForMaxLevel);
            }
        
            benifitGridView.UpdateBenifit(bonuses.ToArray(), fishSet);
        }

        public void UpdateFeedFoodItem(FeedFoodItem[] items)
        {
            itemGridView.UpdateItems(items);
        }

        public void FeedFoodForPending(int foodPoint)
        {
            feedingView.FeedFoodForPending(foodPoint);
        }

        public void FeedFoodConfirm(int foodPoint)
        {
            feedingView.FeedFoodConfirm(foodPoint);
        }

        public void FeedFoodReset()
        {
            feedingView.FeedFoodReset();
        }

        /// <summary>
        /// States not listed here return null.
        /// </summary>
        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            switch (state)
            {
                case LobbyTutorialState.INTRO_ITEM_LIST_FOR_FEEDING:
                case LobbyTutorialState.TAP_FEED_ALL_ITEMS:
                    return itemGridView.GetLobbyTutorialAction(state);
                case LobbyTutorialState.INTRO_FEEDING_PROGRESS_BAR:
                case LobbyTutorialState.TAP_FEED_BUTTON:
                    return feedingView.GetLobbyTutorialAction(state);
                case LobbyTutorialState.INTRO_FEEDING_BENIFIT:
                    return benifitGridView.GetLobbyTutorialAction(state);
            }
            return null;
        }
        #endregion Client Methods
    }
}
