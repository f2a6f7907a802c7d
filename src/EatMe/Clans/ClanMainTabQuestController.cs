/*
 * Builds the quests tab from clan data held by ClansService. Quests fill slots, while slots that
 * are still locked are tracked with their unlock level. Slot and quest events may arrive while the
 * view is unloaded, so the locked map and the service's quest list are replayed into the view on
 * each LoadView. A flag records that the batch of quests has arrived so the loading overlay can be
 * hidden later.
 */
using System.Collections.Generic;
using EatMe.Util;
using EatMe.Tutorial;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.Clans
{
    public class ClanMainTabQuestController : BasicController<ClanMainTabQuestView>
    {
        /// <summary>
        /// Maps a locked slot id to the clan level that unlocks it; an entry is removed once a
        /// quest occupies that slot.
        /// </summary>
        private Dictionary<int,sbyte> unlockLevel;
        private bool IsReceivedQuests;

        public ClanMainTabQuestController()
        {}

        public override void Initialize()
        {
            this.unlockLevel = new Dictionary<int,sbyte>();
            Singleton<ClansService>.Instance.clanInfo.OnClanQuestEntry += OnClanQuestEntry; 
            Singleton<ClansService>.Instance.clanInfo.OnClanQuestSlotEntry += OnClanQuestSlotEntry; 
            Singleton<ClansService>.Instance.OnBatchOfQuestReceived += OnBatchOfQuestReceived;
        }

        internal override void LoadView()
        {
            base.LoadView();
            View.OnRequestQuestTooptipEvent += OnRequestQuestTooptip;

            // Quests fill the lower slots first and stop being tracked as locked; the slots still
            // locked follow them, so each view lands at its own slot index.
            Singleton<ClansService>.Instance.clanInfo.clanQuests.ForEach(this.CreateNewQuestSlotView);

            // Locked slots are replayed after the quests, so each keeps its slot index as long as
            // the quests occupy the lower indexes.
            if(this.unlockLevel.Count > 0) {
                foreach(int slotId in this.unlockLevel.Keys) {
                    View.CreateNewQuestSlot(slotId, this.unlockLevel[slotId]);
                }
            }

            if (this.IsReceivedQuests) {
                OnBatchOfQuestReceived();
            }
        }

        void OnRequestQuestTooptip(LobbyTutorialAction action)
        {
            Singleton<TooltipService>.Instance.ShowTooltip(action, null);
        }

        void OnClanQuestSlotEntry(int slotId, sbyte unlockLv) {
            // The indexer overwrites, so a repeated slot id updates its unlock level instead of
            // throwing.
            this.unlockLevel[slotId] = unlockLv;
            if(this.View != null) {
                View.CreateNewQuestSlot(slotId, unlockLv);
            }
        }

        /// <summary>
        /// Used both for live quest entries and for replaying quests on LoadView; in both cases the
        /// slot stops counting as locked.
        /// </summary>
        void CreateNewQuestSlotView(ClanQuest quest)
        {
            if (this.View != null)
            {
                View.CreateNewQuestSlot(quest);
            }
            if (this.unlockLevel.ContainsKey(quest.slotId))
                this.unlockLevel.Remove(quest.slotId);
        }

        void OnClanQuestEntry(ClanQuest quest)
        {
            // Subscribes to the quest before showing it, so updates reach the view even if it
            // loads later.
            quest.OnQuestUpdated += OnQuestUpdated;
            CreateNewQuestSlotView(quest);
        }

        void OnBatchOfQuestReceived() {
            this.IsReceivedQuests = true;
            if (this.View != null) {
                this.View.ShowLoadingView(false);
            }
        }

        /// <summary>
        /// The slot id is used directly as an index into clanQuests, so that list's order has to
        /// match slot ids.
        /// </summary>
        void OnQuestUpdated(sbyte slotId) {
            if(this.View != null) {
                View.UpdateQuestSlot(Singleton<ClansService>.Instance.clanInfo.clanQuests[slotId]);
            }
        }
    }
}
