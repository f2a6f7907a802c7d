/*
 * Runs the fish-set details popup. It connects the view's events to the collection, item and
 * social services, tracks per-item feed selections, limits feeding to the rarity's max rank
 * points, and applies the server's feed results. ShowFishSetInfo sets the shared fishSet, and most
 * handlers dereference it, so it must be called before the user interacts. feedFoodItems is filled
 * in Awake from the player's current items and updated from item-change events for the popup's
 * whole life. Feeding also drives a chained lobby tutorial that ends by closing the popup and
 * opening the evolution tutorial.
 */
using EatMe.Character;
using EatMe.Config;
using EatMe.FishCollection;
using EatMe.GameData;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Social;
using EatMe.Tutorial;
using EatMe.UI.Announcements;
using Calleza.Packets;
using BranoVex.Util;
using SmartLocalization;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Popup
{
    public class FishSetDetailsPopupController : PopupViewController<FishSetDetailsPopupController, FishSetDetailsPopupView>
    {
        /// <summary>
        /// Close callback supplied by ShowFishSetInfo. Hide invokes it and then clears it, so it
        /// fires at most once per showing.
        /// </summary>
        private event Action OnPopupClosedEvent;
        /// <summary>
        /// Keyed by item template id. Only items whose RankPoints is above zero are ever added, so
        /// other items never appear here.
        /// </summary>
        private Dictionary<short, FeedFoodItem> feedFoodItems = new Dictionary<short, FeedFoodItem>();
        private FishSet fishSet;
        /// <summary>
        /// Created on the first tutorial step and reused afterwards. tutorialAction records the
        /// step now shown so OnLobbyTutorialActionDone knows which step just finished.
        /// </summary>
        private LobbyTutorialActionController tutorial;
        private LobbyTutorialAction tutorialAction;

        private const string MAX_RANK_POINT_TITLE = "MAX_RANK_POINT_TITLE";
        private const string MAX_RANK_POINT_MSG = "MAX_RANK_POINT_MSG";
        private const string MAX_RANK_CLAMPED_TITLE = "MAX_RANK_CLAMPED_TITLE";
        private const string MAX_RANK_CLAMPED_MSG = "MAX_RANK_CLAMPED_MSG";

        protected override void Awake()
        {
            base.Awake();

            View.OnRequestClosePopup += Hide;
            View.OnRequestFeedItemEvent += OnRequestFeedItem;
            View.OnRequestResetFeedFoodEvent += OnRequestResetFeedFood;
            View.OnRequestConfirmFeedFoodEvent += OnRequestConfirmFeedFood;
            View.OnRequestBonusInfo += OnRequestBonusInfo;
			View.OnRequestStatisticInfo += OnRequestStatisticInfo;
            View.OnBuySkinClickedEvent += OnBuySkinClicked;
            View.OnEquipSkinClickedEvent += OnEquipSkinClicked;
            View.OnEvloveFishIconClickedEvent += OnEvloveFishIconClicked;
            View.OnRankUpEvent += OnRankUp;

            PlayerGameDataService.Instance.OnPlayerItemPostUpdate += OnPlayerItemPostUpdate;
            FishCollectionService.Instance.OnReceivedFeedFishResultEvent += OnReceivedFeedFishResult;
            FishCollectionService.Instance.OnSelectedSkinEvent += OnChangeFishSkin;

            // Seeds the food dictionary with items the player already holds, since the post-update
            // event only reports later changes.
            foreach (var templateId in GameDataContainer.PlayerData.Items.Keys)
            {
                OnPlayerItemPostUpdate(templateId, GameDataContainer.PlayerData.Items[templateId].Amount);
            }
        }

        private void OnRankUp()
        {
            View.UpdateFishSet(fishSet);
            // The share payload pairs the fish id with its new rank.
            SocialShareService.Instance.Insert(SocialShareSubject.FishRankUp, new []{fishSet.FishId, fishSet.Rank});
            SocialShareService.Instance.Prompt();
        }

        /// <summary>
        /// Buying and equipping both go through SelectSkin. The popup refreshes here only when the
        /// selected skin belongs to the fish on screen.
        /// </summary>
        private void OnChangeFishSkin(SByte fishId, SByte skinId)
        {
            if (fishId == this.fishSet.FishId)
            {
                View.UpdateFishSet(fishSet);
            }
        }

        private void OnBuySkinClicked(sbyte fishId, sbyte skinId)
        {
            FishCollectionService.Instance.SelectSkin(fishId, skinId);
        }

        private void OnEvloveFishIconClicked(sbyte evoId)
        {
            if (fishSet.IsEvolutionUnlocked(evoId))
            {
                // Pending feed selections are dropped before switching stage. Passing -1 as the
                // page makes the view keep its current tab.
                OnRequestResetFeedFood();
                View.SetFishInfo(fishSet, evoId, -1);
            }
            else
            {
                // A player who owns the fish but hasn't unlocked this stage gets
                // EVOLUTION_NOT_OWNED; otherwise FISH_NOT_OWNED is shown.
                ServiceAnnouncements.Instance.ShowAnnouncement(fishSet.OwnsFish ? AnnouncementType.EVOLUTION_NOT_OWNED : AnnouncementType.FISH_NOT_OWNED, null);
            }
        }

        private void OnEquipSkinClicked(sbyte fishId, sbyte skinId)
        {
            FishCollectionService.Instance.SelectSkin(fishId, skinId);
        }

        private void OnRequestBonusInfo()
        {
            PopupController<BonusPopupController>.Instance.ShowBonusPopup(fishSet.GetAllRankBonuses());
        }

        private void OnRequestStatisticInfo()
        {
            PopupController<FishInfoPopupController>.Instance.ShowFishInfoPopup(fishSet);
        }

        private void OnPlayerItemPostUpdate(short templateId, short amount)
        {
            FeedFoodItem item;
            // Known items only refresh their amount. Item info is looked up just once, for
            // template ids not yet seen.
            if (feedFoodItems.TryGetValue(templateId, out item))
            {
                item.UpdateAmount();
            }
            else
            {
                var itemInfo = PlayerGameDataService.Instance.GetItemInfo(templateId);
                if (itemInfo.RankPoints > 0)
                {
                    item = new FeedFoodItem(itemInfo);
                    feedFoodItems.Add(templateId, item);
                }
            }
        }

        private void OnRequestResetFeedFood()
        {
            foreach (var key in feedFoodItems.Values)
            {
                key.Reset();
            }
            // The items and the view are reset together so the shown pending progress matches the
            // items' pending state.
            View.FeedFoodReset();
        }

        private void OnRequestConfirmFeedFood()
        {
            // One feed request is sent per item with a pending amount. Each item's pending state
            // stays until its own success result resets it in OnReceivedFeedFishResult.
            var pendingFeedItems = feedFoodItems.Values.Where(food => food.PendingFeedItemAmount > 0);
            foreach (var pendingFeedItem in pendingFeedItems)
            {
                FishCollectionService.Instance.RequestFeedFood(fishSet.FishId, pendingFeedItem.itemInfo.TemplateId, (short)pendingFeedItem.PendingFeedItemAmount);
            }
        }

        private void OnRequestFeedItem(short templateId)
        {
            FeedFoodItem feedFood;
            // When feeding is unavailable or the template id is unknown, the same max-rank popup
            // is shown as when the cap is reached.
            if (fishSet.FeedingAvailable && feedFoodItems.TryGetValue(templateId, out feedFood))
            {
                var maxRankInfo = fishSet.GetRankInfo(fishSet.RarityMaxRank);
                // Counts points already earned plus all pending selections. Example: max cost
                // 1000, total 900 and pending 50 gives 950, so the request is allowed. An item
                // worth 80 then sends min(80, 1000 − 950) = 50 to the view, so the bar never
                // passes the cap.
                var currentTotalRankPoints = fishSet.TotalRankPoints + feedFoodItems.Values.Sum(pending => pending.PendingFeedRankPoints);
                if (currentTotalRankPoints < maxRankInfo.pointsCost)
                {
                    feedFood.IncreaseFeedFood();
                    View.FeedFoodForPending(Mathf.Min((int)feedFood.itemInfo.RankPoints, maxRankInfo.pointsCost - currentTotalRankPoints));
                }
                else
                {
                    ShowMaxRankPopup();
                }
            }
            else
            {
                ShowMaxRankPopup();
            }
        }

        private void ShowMaxRankPopup()
        {
            // IsFullyFeed picks between two messages: the fish is already full, or the request was
            // clamped at the limit.
            if (fishSet.IsFullyFeed)
            {
                PopupController<GenericPopupController>.Instance.ShowMessage(
                    LanguageManager.Instance.GetTextValue(MAX_RANK_POINT_TITLE),
                    string.Format(LanguageManager.Instance.GetTextValue(MAX_RANK_POINT_MSG), fishSet.Name), 
                    string.Empty, null);
            }
            else
            {
                PopupController<GenericPopupController>.Instance.ShowMessage(
                    LanguageManager.Instance.GetTextValue(MAX_RANK_CLAMPED_TITLE),
                    string.Format(LanguageManager.Instance.GetTextValue(MAX_RANK_CLAMPED_MSG), fishSet.Name), 
                    string.Empty, null);
            }
        }

        private void OnReceivedFeedFishResult(SM_FEED_FISH_RESULT packet)
        {
            if (packet.result == Calleza.Enums.FishFeedResult.SUCCESS)
            {
                // Credits the view with this item's pending points before resetting it.
                // packet.itemId must be a key in the dictionary, or the lookup throws.
                View.FeedFoodConfirm(feedFoodItems[packet.itemId].PendingFeedRankPoints);
                feedFoodItems[packet.itemId].Reset();
            }
            else
            {
                // The failure text combines the localized "ItemName_{id}" string, the fish id cast
                // to FishType, and the result enum value.
                var itemType = LanguageManager.Instance.GetTextValue(string.Format("ItemName_{0}", packet.itemId));
                var fishType = (FishType)packet.fishId;
                var rs = string.Format("Feed {0} to {1} Failed.\n{2}", itemType, fishType, packet.result);

                PopupController<GenericPopupController>.Instance.ShowMessage("ERROR", rs, string.Empty, null);
            }
        }

        // ----- Tutorial -----

        private void LobbyTutorial()
        {
            if (TutorialStateService.Instance.IsFeedingTutorialNeeded)
            {
                ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.INTRO_ITEM_LIST_FOR_FEEDING));
            }
        }

        private void ShowLobbyTutorial(LobbyTutorialAction action)
        {
            tutorialAction = action;
            if (tutorial == null)
            {
                // Creating the controller only once means the done-handler is subscribed only
                // once, however many steps follow.
                tutorial = new LobbyTutorialActionController(action);
                tutorial.OnActionDoneEvent += OnLobbyTutorialActionDone;
            }
            tutorial.Show(action);
        }

        private void OnLobbyTutorialActionDone()
        {
            // Steps run in order: item list, progress bar, benefit, then tap-all-items. That step
            // can repeat, or lead to tap-feed-button or straight to completion.
            switch (tutorialAction.tutorialState)
            {
                case LobbyTutorialState.INTRO_ITEM_LIST_FOR_FEEDING:
                    ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.INTRO_FEEDING_PROGRESS_BAR));
                    break;
                case LobbyTutorialState.INTRO_FEEDING_PROGRESS_BAR:
                    ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.INTRO_FEEDING_BENIFIT));
                    break;
                case LobbyTutorialState.INTRO_FEEDING_BENIFIT:
                    ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.TAP_FEED_ALL_ITEMS));
                    break;
                case LobbyTutorialState.TAP_FEED_ALL_ITEMS:
                    var maxRankInfo = fishSet.GetRankInfo(fishSet.RarityMaxRank);
                    // Tap-all-items repeats only while the player still has a displayed item,
                    // pending points are below the next rank's cost, and the total is below the
                    // max. After that, a nonzero pending amount leads to the feed-button step;
                    // zero pending ends the tutorial.
                    var currentTotalRankPoints = fishSet.TotalRankPoints + feedFoodItems.Values.Sum(pending => pending.PendingFeedRankPoints);
                    // If player has feed needed item && not reach max rank => tutorial again
                    if (feedFoodItems.Values.Any(item => item.DisplayAmount > 0) 
                        && feedFoodItems.Values.Sum(item => item.PendingFeedRankPoints) < fishSet.NextRankInfo.pointsCost
                        && currentTotalRankPoints < maxRankInfo.pointsCost)
                    {
                        ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.TAP_FEED_ALL_ITEMS));
                    }
                    else
                    {
                        var pendingPoints = feedFoodItems.Values.Sum(item => item.PendingFeedRankPoints);
                        if (pendingPoints > 0)
                        {
                            ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.TAP_FEED_BUTTON));
                        }
                        else
                        {
                            OnFeedTutorialCompleted();
                        }
                    }
                    break;
                case LobbyTutorialState.TAP_FEED_BUTTON:
                    OnFeedTutorialCompleted();
                    break;
            }
        }

        private void OnFeedTutorialCompleted()
        {
            // Saves the feeding tutorial as done, then closes this popup. Closing runs Hide's
            // reset and close callback before the evolution tutorial popup opens.
            ConfigService.Instance.SetPlayerPref(ConfigNames.TUTORIAL_FEEDING, true);
            Hide();
            PopupController<EatMe.Tutorial.EvolutionTutorialPopupController>.Instance.ShowPopup(false);
        }

        // ---- API -----

        public void ShowFishSetInfo(FishSet fishSet, sbyte evoId, FishSetDetailsPageType page, System.Action closeCallback)
        {
            this.fishSet = fishSet;
            this.OnPopupClosedEvent = closeCallback;
            View.SetFishInfo(fishSet, evoId, (int)page);
            // Only items the player currently holds are listed, and template id 30000 is always
            // excluded.
            View.UpdateFeedFoodItem(feedFoodItems.Values.Where(item => item.itemInfo.TemplateId != 30000 && item.itemInfo.Amount > 0).ToArray());
            Show();
            // The tutorial check runs after Show so its steps point at a visible view.
            LobbyTutorial();
        }

        public override void Hide()
        {
            // Unconfirmed feed selections are thrown away on every close.
            OnRequestResetFeedFood();
            base.Hide();
            View.OnPopupHide();
            if (OnPopupClosedEvent != null)
            {
                OnPopupClosedEvent();
                OnPopupClosedEvent = null;
            }
        }
    }
}
