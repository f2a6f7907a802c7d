/*
 * Keeps five fish bowl slots, each driven by server packets, and connects them to timers, rewards,
 * notifications and client requests. OnInitialized registers the packet listeners, fills the slot
 * array, starts a once-a-second countdown coroutine and builds the reward-type groups. The Is...
 * checks need those groups, so they work only after OnInitialized has run. Open results are turned
 * into reward data using the template dictionary, so templates must arrive before any bowl is
 * opened. Requests only send packets; their outcomes come back through the listener methods, which
 * update slots, schedule or cancel notifications and show the reward popup.
 */
using EatMe.Analytics;
using EatMe.Config;
using EatMe.FishCollection;
using BranoVex.Util;
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Collection.Event;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Calleza.Enums;
using Calleza.Packets;
using Debug = BranoVex.Util.Debug;

namespace EatMe.FishBowl
{
    public class FishBowlService : Singleton<FishBowlService>
    {
        /// <summary>
        /// The slot id fills the placeholder, so slot 2 gives UNLOCK_SLOT_2_NOTIFICATION;
        /// scheduling on unlock and cancelling on open both build the alias here, so they match.
        /// </summary>
        private const string FISH_BOWL_NOTIFICATION_TEMPLATE = "UNLOCK_SLOT_{0}_NOTIFICATION";
        /// <summary>
        /// Sizes the slot array and bounds GetBowlRarityForSlot; slot 4 is handled as the extra
        /// reward slot, and only slots 0 to 3 count in HasFishBowlToUnlock.
        /// </summary>
        private const int MAX_FISH_BOWLS = 5;
        /// <summary>
        /// TooManyUnlocksInProgress compares with &gt;=, so with a value of 1 a single bowl still
        /// counting down blocks further unlocks.
        /// </summary>
        private const int MAX_CONCURRENT_UNLOCK = 1;

        public bool DoubleUnlockActive;

        /// <summary>
        /// These groups stay null until OnInitialized assigns them, and IsItem, IsFish,
        /// IsFishFeeding and IsCurrency read them.
        /// </summary>
        Calleza.Enums.FishBowlRewardType[] ItemRewardTypes;
        Calleza.Enums.FishBowlRewardType[] FishRewardTypes;
        Calleza.Enums.FishBowlRewardType[] CurrencyRewardTypes;
        public Calleza.Enums.FishBowlRewardType[] FishFeedingTypes;

        /// <summary>
        /// The index equals the slot id, because InitializeFishBowls creates bowl i with slot id i.
        /// </summary>
        private readonly FishBowl[] fishBowls = new FishBowl[MAX_FISH_BOWLS];
        /// <summary>
        /// Keyed by templateId and filled only by OnReceivedFishBowlTemplates; the indexer lookups
        /// throw KeyNotFoundException for an id that has not arrived.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, FishBowlTemplate> fishBowlTemplates = new System.Collections.Generic.Dictionary<int, FishBowlTemplate>();

        public FishBowlService()
        {

        }

        public bool HasTutorialFishBowl
        {
            get
            { 
                // The && runs IsInited first, so Template is read only on bowls that have been
                // initialized.
                return fishBowls != null && fishBowls.Any(fishBowl => fishBowl.IsInited && fishBowl.Template.rarity == Calleza.Enums.FishBowlRarity.TUTORIAL);
            }
        }

        public bool IsAllFishBowlSlotsInited
        {
            get
            { 
                // Each element must already exist, so this needs InitializeFishBowls to have run;
                // it is true only when all five slots report IsInited.
                return fishBowls != null && fishBowls.All(fishBowl => fishBowl.IsInited);
            }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // Lets the [PacketListener] methods on this instance receive their packet types.
            Server.INSTANCE.RegisterPacketListeners(this);

            InitializeFishBowls();

            // The countdown coroutine runs on the task manager object and is never stopped.
            SetupUnlockTimerDecrementLoop();

            // Passing the component type to the GameObject constructor adds that component; no
            // reference is kept to the object.
            new GameObject("_ForgotToUnlockFishBowlHelper", typeof(ForgotToUnlockFishBowlHelper));

            // Ten types, plain and clan resources; IsItem uses them to send the item analytics
            // event.
            ItemRewardTypes = new Calleza.Enums.FishBowlRewardType[] {
                FishBowlRewardType.COMMON_RESOURCE, 
                FishBowlRewardType.UNCOMMON_RESOURCE, 
                FishBowlRewardType.RARE_RESOURCE,
                FishBowlRewardType.EPIC_RESOURCE,
                FishBowlRewardType.LEGENDARY_RESOURCE, 
                FishBowlRewardType.COMMON_CLAN_RESOURCE,
                FishBowlRewardType.EPIC_CLAN_RESOURCE,
                FishBowlRewardType.LEGENDARY_CLAN_RESOURCE,
                FishBowlRewardType.RARE_CLAN_RESOURCE,
                FishBowlRewardType.UNCOMMON_CLAN_RESOURCE,
            };
            // The feeding types get the before and after point values in
            // GenerateFishBowlRewardData.
            FishFeedingTypes = new Calleza.Enums.FishBowlRewardType[] {
                FishBowlRewardType.COMMON_FISH_FEEDING, 
                FishBowlRewardType.UNCOMMON_FISH_FEEDING, 
                FishBowlRewardType.RARE_FISH_FEEDING,
                FishBowlRewardType.EPIC_FISH_FEEDING,
                FishBowlRewardType.LEGENDARY_FISH_FEEDING,
            };
            // IsFish also returns true for feeding types, because it falls back to IsFishFeeding.
            FishRewardTypes = new Calleza.Enums.FishBowlRewardType[]
            {
                FishBowlRewardType.COMMON_FISH,
                FishBowlRewardType.UNCOMMON_FISH,
                FishBowlRewardType.RARE_FISH,
                FishBowlRewardType.EPIC_FISH,
                FishBowlRewardType.LEGENDARY_FISH,
            };
            CurrencyRewardTypes = new Calleza.Enums.FishBowlRewardType[]
            {
                FishBowlRewardType.GOLD,
                FishBowlRewardType.PREMIUM_CURRENCY,
            };
        }

        private void InitializeFishBowls()
        {
            // The counter is an sbyte so it can be passed as the bowl's slot id.
            for (sbyte currentSlotId = 0; currentSlotId < MAX_FISH_BOWLS; currentSlotId++)
            {
                fishBowls[currentSlotId] = new FishBowl(currentSlotId);
            }
        }

        public FishBowlSlotController CreateFishBowlSlotController(int slotId, IFishBowlSlotView slotView)
        {
            // The slot id is used as the array index without a range check.
            return new FishBowlSlotController(fishBowls[slotId], slotView);
        }

        private void SetupUnlockTimerDecrementLoop()
        {
            MonoSingleton<BranoVex.Util.TaskManager.UnityTaskManager>.Instance.StartCoroutine(UpdateTimeLeftOnFishBowls());
        }

        private IEnumerator UpdateTimeLeftOnFishBowls()
        {
            while (true)
            {
                // WaitForSeconds uses scaled game time, so the tick rate follows Time.timeScale.
                yield return new WaitForSeconds(1);

                // Only UNLOCKING bowls with time left are touched, so the countdown stops at zero
                // and LOCKED bowls keep their full time.
                foreach (var fishBowl in fishBowls.Where(fishBowl => fishBowl.State == FishBowlSlotState.UNLOCKING && fishBowl.TimeLeftUntilUnlockInSec > 0))
                {
                    fishBowl.DecrementUnlockTimeLeft();
                }
            }
        }

        public FishBowlRarity GetBowlRarityForSlot(int slotId)
        {
            // Ids at or above MAX_FISH_BOWLS and EMPTY slots both log an error and fall through to
            // the COMMON return.
            if (slotId < MAX_FISH_BOWLS)
            {
                if (fishBowls[slotId].State == FishBowlSlotState.EMPTY)
                {
                    Debug.LogError("No fish bowl available at slotId:" + slotId + " defaulting to common rarity");
                }
                else
                {
                    return fishBowls[slotId].Template.rarity;
                }
            }
            else
            {
                Debug.LogError("Invalid slot id:" + slotId + " defaulting to common rarity");
            }

            return FishBowlRarity.COMMON;
        }
        
        [PacketListener]
        private void OnSpeedUpFishBowlSlotUpdate(SM_SPEED_UP_FISHBOWL_SLOT packet)
        {
            // Only logs the result; slot state changes come through SM_FISHBOWL_SLOT.
            Debug.LogFormat("Received Speed Up Fish Bowl Slot Data (Slot ID: {0}, Result: {1})", packet.slotId, packet.result);
        }

        [PacketListener]
        private void OnFishBowlSlotUpdate(SM_FISHBOWL_SLOT slotPacket)
        {
            // The packet's slot id indexes the array directly, and the bowl applies the slot data
            // itself.
            fishBowls[slotPacket.slotId].UpdateSlotData(slotPacket);
        }

        [PacketListener]
        private void OnUnlockFishbowlResult(SM_UNLOCK_FISHBOWL_SLOT unlockBowlResponse)
        {
            Debug.LogFormat("Unlock fishbowl slot {0} result {1}", unlockBowlResponse.slotId, unlockBowlResponse.result);
            // On success a notification is scheduled at now plus the template's full unlock time,
            // not the remaining time; 3600 seconds fires one hour later.
            if (unlockBowlResponse.result == FishBowlUnlockResult.SUCCESS)
            {
                Singleton<ServicePushNotification>.Instance.ScheduleLocalNotificaiton(
                    GetNotificationAlias(unlockBowlResponse.slotId),
                    DateTime.Now.AddSeconds(fishBowls[unlockBowlResponse.slotId].Template.totalUnlockTimeSec),
                    EatMe.Util.FishBowlUtil.RarityTypeToLocalToficationType(fishBowls[unlockBowlResponse.slotId].Template.rarity)
                );
            }
        }

        [PacketListener]
        private void OpenFishBowlResult(SM_OPEN_FISHBOWL_SLOT openBowlResponse)
        {
            // rewards.Length is read before the result is checked, so the log expects a rewards
            // array even on failure.
            Debug.LogFormat("Open fishbowl slot {0} result {1} with {2} rewards", openBowlResponse.slotId, openBowlResponse.result, openBowlResponse.rewards.Length);
            if (openBowlResponse.result == FishBowlOpenResult.SUCCESS)
            {
                // The template comes from the id in the response, not from the slot's current
                // bowl.
                FishBowlTemplate template = fishBowlTemplates[(int)openBowlResponse.fishbowlTemplateId];
                FishBowlRewardData[] rewardData = GenerateFishBowlRewardData(openBowlResponse.rewards, template.rarity);
                GameDataContainer.PlayerData.TotalOpenedFishBowls++;
                // The popup is skipped when every reward is gold or premium currency; an empty
                // rewards array also makes All true, so no popup is shown.
                if (!rewardData.All(r => r.Type == FishBowlRewardType.GOLD || r.Type == FishBowlRewardType.PREMIUM_CURRENCY))
                {
                    PopupController<FishBowlRewardPopupController>.Instance.Apply(rewardData, template.rarity, GameDataContainer.FindRegionIdOfFishBowl(template.templateId));
                    PopupController<FishBowlRewardPopupController>.Instance.Show();
                }
                // Notifications are cancelled only for slots 0 to 3, while scheduling on unlock
                // happens for any slot.
                if (openBowlResponse.slotId >= 0 && openBowlResponse.slotId < 4)
                {
                    Singleton<ServicePushNotification>.Instance.CancelLocalNotification(GetNotificationAlias(openBowlResponse.slotId));
                }
            }
        }

        /// <summary>
        /// Works in two passes. The first pass finds, for each fed fish, the points before this
        /// bowl by taking TotalRankPoints, which it treats as already including these rewards,
        /// minus every feeding value. The second pass builds output in input order and advances
        /// that running total. Example: fish 7 has 50 points and the rewards feed it 10 then 5, so
        /// the start is 35. The first entry gets Before 35, the total becomes 45, and the second
        /// entry gets Before 45. Every call also logs analytics.
        /// </summary>
        public FishBowlRewardData[] GenerateFishBowlRewardData(FishBowlOpenReward[] rewards, FishBowlRarity rarity)
        {
            var fishFeedings = rewards.Where(reward => IsFishFeeding(reward.type)).ToArray();
            var fishToTotalRewards = new System.Collections.Generic.Dictionary<int, int>();
            for (int i = 0; i < fishFeedings.Length; i++)
            {
                int fishId = fishFeedings[i].extraValue;
                FishSet originFishSet = Singleton<FishCollectionService>.Instance.GetCollectedFish(fishId);
                // Repeated feedings for the same fish subtract again from the value stored for the
                // first one.
                if (fishToTotalRewards.ContainsKey(fishId))
                {
                    fishToTotalRewards[fishId] -= fishFeedings[i].value;
                }
                else
                {
                    fishToTotalRewards.Add(fishId, originFishSet.TotalRankPoints - fishFeedings[i].value);
                }
            }
            // The result array runs parallel to the input: index i describes rewards[i].
            FishBowlRewardData[] rewardsData = new FishBowlRewardData[rewards.Length];
            for (int i = 0; i < rewards.Length; i++)
            {
                FishBowlOpenReward reward = rewards[i];
                Debug.LogFormat("===== Reward Type : {0} | Id:{1}====", reward.type, reward.extraValue);
                FishBowlRewardData rewardData = rewardsData[i] = new FishBowlRewardData()
                {
                    Type = reward.type,
                    Count = reward.value,
                    ExtraValue = reward.type == FishBowlRewardType.EVENT_ITEM ?
								 Singleton<CollectionEventService>.Instance.CollectionItemId : 
								 reward.extraValue
                };
                if (IsFishFeeding(reward.type))
                {
                    // The key is always present, because the first pass added every fish id that
                    // has a feeding reward.
                    rewardData.BeforeRewardCount = fishToTotalRewards[reward.extraValue];
                    rewardData.NextLevelAmount = Singleton<FishCollectionService>.Instance.GetCollectedFish(reward.extraValue).NextRankInfo.pointsCost;
                    // Adding this reward moves the running total forward, so the next feeding for
                    // the same fish starts where this one ended.
                    fishToTotalRewards[reward.extraValue] += reward.value;
                }
                LogAnalyticsForReward(reward, rarity);
            }
            return rewardsData;
        }

        private void LogAnalyticsForReward(FishBowlOpenReward reward, FishBowlRarity rarity)
        {
            // Only gold, premium currency and item rewards are logged; fish, feeding and other
            // types send nothing. The rarity name is passed as the source.
            if (reward.type == FishBowlRewardType.GOLD)
            {
                Singleton<AnalyticsService>.Instance.LogIncreaseCoins(reward.value, rarity.ToString(), "DEFAULT");
            }
            else if (reward.type == FishBowlRewardType.PREMIUM_CURRENCY)
            {
                Singleton<AnalyticsService>.Instance.LogIncreaseShells(reward.value, rarity.ToString(), "DEFAULT");
            }			
			else if (IsItem(reward.type))
			{
				// The payload has the form itemName:RARITY.
				Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(Calleza.Enums.ClientAnalyticEvent.FISH_BOWL_REWARD, ItemNameHelper.ToItemNameStr(reward.extraValue) + ":" + rarity);
			}
        }

        [PacketListener]
        private void OnReceivedFishBowlTemplates(SM_FISHBOWL_TEMPLATES fishbowlTemplates)
        {
            // Merges into the dictionary: templates with the same id are overwritten, and ones
            // missing from this packet are kept.
            foreach (FishBowlTemplate template in fishbowlTemplates.templates)
            {
                this.fishBowlTemplates[template.templateId] = template;
            }
        }

        //////////////////////////////////////////////////////
        //	CLIENT REQUESTS
        //////////////////////////////////////////////////////

        private string GetNotificationAlias(sbyte slotId)
        {
            return string.Format(FISH_BOWL_NOTIFICATION_TEMPLATE, slotId);
        }

        public bool TooManyUnlocksInProgress()
        {
            // A bowl in UNLOCKING whose countdown has reached zero no longer counts as in
            // progress.
            return fishBowls.Count(bowl => bowl.State == FishBowlSlotState.UNLOCKING && bowl.TimeLeftUntilUnlockInSec > 0
                                           ) >= MAX_CONCURRENT_UNLOCK;
        }

        public bool HasFishBowlToUnlock()
        {
            // Needs both free unlock capacity and a LOCKED bowl among slots 0 to 3; slot 4 is
            // never offered.
            return !TooManyUnlocksInProgress() && fishBowls.Count(bowl => bowl.SlotId <= 3 && bowl.State == FishBowlSlotState.LOCKED) > 0;
        }

        public void OnRequestUnlock(sbyte slotId)
        {
            Debug.LogFormat("Requesting to start unlocking slot {0}", slotId);
            // Only sends the request; the outcome arrives in OnUnlockFishbowlResult.
            Server.INSTANCE.SendPacket(new CM_UNLOCK_FISHBOWL_SLOT { slotId = slotId });
        }

        public void RequestForceOpenFishBowl(sbyte slotId, bool byVideo=false, bool byVideoSpeedup=false)
        {
            var fishBowl = fishBowls[slotId];
            // The client's own countdown value is sent to the server as the remaining time.
            int timeLeft = fishBowl.TimeLeftUntilUnlockInSec;

            Debug.LogFormat("Requesting to Force Open FishBowl slot {0}, at time {1}", slotId, timeLeft);
			// The shell decrease is logged with GetCostToForceOpen before the request is sent and
			// whatever byVideo is set to.
			Singleton<AnalyticsService>.Instance.LogDecreaseShells(GetCostToForceOpen(fishBowl.SlotId), BranoVex.InAppPurchase.AcquireItemSource.FISH_BOWL_FORCE_UNLOCK.ToString(), fishBowl.Template.rarity.ToString());
			Server.INSTANCE.SendPacket(new CM_FORCED_OPEN_FISHBOWL_SLOT { slotId = slotId, timeLeftSec = timeLeft, byVideo = byVideo, byVideoSpeedUp = byVideoSpeedup});
        }

        /// <summary>
        /// Sends a speed up request when more minutes are left than the configured speed up amount,
        /// otherwise sends a forced open, which opens the bowl right away.
        /// Returns true when a forced open was sent.
        /// </summary>
        /// <param name="slotId"></param>
        public bool RequestSpeedUpUnlockFishBowl(sbyte slotId)
        {
            var fishBowl = fishBowls[slotId];
            
            // -1 stays for states other than LOCKED and UNLOCKING; minutes then works out to 0, so
            // a forced open is sent with timeLeftSec -1.
            int timeLeft = -1;
            
            switch (fishBowl.State)
            {
                case FishBowlSlotState.LOCKED:
                    timeLeft = fishBowl.TotalUnlockTimeInSec;
                    break;

                case FishBowlSlotState.UNLOCKING:
                    timeLeft = fishBowl.TimeLeftUntilUnlockInSec;
                    break;
            }
            
            Debug.LogFormat("Requesting to speed up unlock FishBowl slot {0}, at time {1}", slotId, timeLeft);

            // timeLeft / 60 is already integer division, so 605 seconds gives 10 minutes before
            // FloorToInt runs.
            int minutes = Mathf.FloorToInt(timeLeft / 60);
            // With a configured 15: 20 minutes left sends a speed up, while exactly 15 or fewer
            // sends a forced open marked byVideoSpeedUp.
            bool speedUpUnder = minutes > MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.BOWL_SPEED_UP_AMOUNT_MINS);
            bool didDoForcedOpen = !speedUpUnder;

            if (speedUpUnder)
            {
                Server.INSTANCE.SendPacket(new CM_SPEED_UP_FISHBOWL_SLOT { slotId = slotId });
            }
            else
            {
                Server.INSTANCE.SendPacket(new CM_FORCED_OPEN_FISHBOWL_SLOT { slotId = slotId, timeLeftSec = timeLeft, byVideo = false, byVideoSpeedUp = true });
            }
            return didDoForcedOpen;
        }

        public void RequestOpenFishBowl(sbyte slotId)
        {
            Debug.LogFormat("Requesting to open FishBowl slot {0}", slotId);
            var fishBowl = fishBowls[slotId];
			Server.INSTANCE.SendPacket(new CM_OPEN_FISHBOWL_SLOT { slotId = slotId });
        }

        /// <summary>
        /// Free bowls cost 0. UNLOCKING bowls are priced on their remaining time, and other states
        /// on the template's full time. Minutes times the configured per-minute cost is rounded up:
        /// 90 seconds at 2.0 gives 1.5 × 2 = 3, and 100 seconds gives 3.33, which becomes 4.
        /// </summary>
        public int GetCostToForceOpen(FishBowl fishBowl)
        {
            if (fishBowl.IsFreeToOpen)
            {
                return 0;
            }
            if (fishBowl.State == FishBowlSlotState.UNLOCKING)
            {
                return Mathf.CeilToInt((float)TimeSpan.FromSeconds(fishBowl.TimeLeftUntilUnlockInSec).TotalMinutes * MonoSingleton<ConfigService>.Instance.GetConfigFloat(ConfigNames.OPEN_FISH_BOWL_PER_MINUTE_COST));
            }
            return Mathf.CeilToInt((float)TimeSpan.FromSeconds(fishBowl.Template.totalUnlockTimeSec).TotalMinutes * MonoSingleton<ConfigService>.Instance.GetConfigFloat(ConfigNames.OPEN_FISH_BOWL_PER_MINUTE_COST));
        }

        public int GetCostToForceOpen(sbyte slotId)
        {
            // The slot id indexes the array directly, so an out-of-range id throws.
            return GetCostToForceOpen(fishBowls[slotId]);
        }

        public FishBowlTemplate GetFishBowlTemplate(int templateId)
        {
            return fishBowlTemplates[templateId];
        }

        public FishBowl GetFishBowl(int slotId)
        {
            return fishBowls[slotId];
        }

        public int FishBowlCount()
        {
            // Counts every slot that is not EMPTY, including LOCKED and UNLOCKING ones.
            return fishBowls.Count(f => f.State != FishBowlSlotState.EMPTY);
        }

        public bool IsFishFeeding(FishBowlRewardType type)
        {
            return FishFeedingTypes.Any(reward => reward == type);
        }
        public bool IsFish(FishBowlRewardType type)
        {
            return FishRewardTypes.Any(reward => reward == type) || IsFishFeeding(type);
        }
        public bool IsItem(FishBowlRewardType type)
        {
            return ItemRewardTypes.Any(reward => reward == type);
        }
        public bool IsCurrency(FishBowlRewardType type)
        {
            return CurrencyRewardTypes.Any(reward => reward == type);
        }

        //speed up logic
        //returns ID of the lowest rarity bowl that we should use
        public sbyte GetLowestRaritySlotIdFromReward() 
        {
            // -1 is the result for no usable bowl.
            sbyte slotId = -1;
            // Slot 4's template rarity is the limit that a candidate bowl has to stay below.
            var bowlRarity = fishBowls[4].Template.rarity; //current rarity of reward bowl (extra slot)

            if (bowlRarity == FishBowlRarity.COMMON) //reward bowl already Common so we cant speed up any bowl
                return slotId; //return -1

            // Searches COMMON, UNCOMMON, RARE, EPIC, GIANT_TANK and then MAGICAL_TANK. It takes
            // the first LOCKED bowl in slot order within the first rarity that has one, and
            // excludes slot 4. SUPER_MAGICAL_TANK candidates are never searched.
            FishBowl lowestBowl = fishBowls.FirstOrDefault(x => x.Template.rarity == FishBowlRarity.COMMON && x.State == FishBowlSlotState.LOCKED && x.SlotId != 4); //!= 4 are added if the reward bowl is replaced so we wont use this reward

            if (lowestBowl == null)
                lowestBowl = fishBowls.FirstOrDefault(x => x.Template.rarity == FishBowlRarity.UNCOMMON && x.State == FishBowlSlotState.LOCKED && x.SlotId != 4);

            if (lowestBowl == null)
                lowestBowl = fishBowls.FirstOrDefault(x => x.Template.rarity == FishBowlRarity.RARE && x.State == FishBowlSlotState.LOCKED && x.SlotId != 4);

            if (lowestBowl == null)
                lowestBowl = fishBowls.FirstOrDefault(x => x.Template.rarity == FishBowlRarity.EPIC && x.State == FishBowlSlotState.LOCKED && x.SlotId != 4);

            if (lowestBowl == null)
                lowestBowl = fishBowls.FirstOrDefault(x => x.Template.rarity == FishBowlRarity.GIANT_TANK && x.State == FishBowlSlotState.LOCKED && x.SlotId != 4);

            if (lowestBowl == null)
                lowestBowl = fishBowls.FirstOrDefault(x => x.Template.rarity == FishBowlRarity.MAGICAL_TANK && x.State == FishBowlSlotState.LOCKED && x.SlotId != 4);

            slotId = lowestBowl == null ? (sbyte)-1 : lowestBowl.SlotId; //found lower rarity bowl exists
            if (lowestBowl == null)
                return slotId;
            var lowestBowlRarity = lowestBowl.Template.rarity;

            Debug.LogFormat("LOWEST RARITY == {0} ID :: {1}", lowestBowlRarity, slotId);

            // The reward bowl is not COMMON here, so a COMMON candidate is always lower and is
            // accepted.
            if (lowestBowlRarity == FishBowlRarity.COMMON) //yay we found a common
                return slotId;

            // A candidate is returned only when its rarity sits strictly below the reward's, in
            // the order UNCOMMON, RARE, EPIC, GIANT_TANK, MAGICAL_TANK, SUPER_MAGICAL_TANK. For
            // example, an EPIC reward accepts a RARE candidate but rejects an EPIC one. Reward
            // rarities without a case, such as UNCOMMON, reach default and return the candidate
            // whatever its rarity.
            switch (bowlRarity) //it's all bowls, because we cant use a bowl that has a higher rarity then the reward (but we can return from found lowest)
            {
                case FishBowlRarity.RARE:
                    if (lowestBowlRarity == FishBowlRarity.UNCOMMON)
                        return slotId;
                    break;
                case FishBowlRarity.EPIC:
                    if (lowestBowlRarity == FishBowlRarity.UNCOMMON || lowestBowlRarity == FishBowlRarity.RARE)
                        return slotId;
                    break;
                case FishBowlRarity.GIANT_TANK:
                    if (lowestBowlRarity == FishBowlRarity.UNCOMMON || lowestBowlRarity == FishBowlRarity.RARE || lowestBowlRarity == FishBowlRarity.EPIC)
                        return slotId;
                    break;
                case FishBowlRarity.MAGICAL_TANK:
                    if (lowestBowlRarity == FishBowlRarity.UNCOMMON || lowestBowlRarity == FishBowlRarity.RARE || lowestBowlRarity == FishBowlRarity.EPIC || lowestBowlRarity == FishBowlRarity.GIANT_TANK)
                        return slotId;
                    break;
                case FishBowlRarity.SUPER_MAGICAL_TANK:
                    if (lowestBowlRarity == FishBowlRarity.UNCOMMON || lowestBowlRarity == FishBowlRarity.RARE || lowestBowlRarity == FishBowlRarity.EPIC || lowestBowlRarity == FishBowlRarity.GIANT_TANK || lowestBowlRarity == FishBowlRarity.MAGICAL_TANK)
                        return slotId;
                    break;
                default:
                    return slotId;
            }
            // Reached only after a case's check fails, meaning the candidate is not lower than the
            // reward bowl.
            return -1;
        }
    }
}
