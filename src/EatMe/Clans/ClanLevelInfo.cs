/*
 * Holds a clan's current level and the donation goals for the next level, and rebuilds them from
 * SM_NEXT_CLAN_LEVEL_INFO packets. Donation entries are created once and then updated in place by
 * index. Each newly created entry is announced through OnNewDonationItemEntry so views can attach
 * to it, and after every packet OnUpdateLevelInfo tells listeners to refresh. Entries that a
 * packet no longer lists are told to remove their item but stay in the list for reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Util;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EatMe.Clans
{
    public class ClanLevelInfo
    {
        public event Action<ClanDonationInfo> OnNewDonationItemEntry;
        public event Action OnUpdateLevelInfo;
        public event Action<sbyte> OnClanLevelUpdated;
        
        public sbyte clanLevel;
        public sbyte nextClanLevel;
        public ClanLevelBenefitType[] benefits;
        public List<ClanDonationInfo> itemDonations;
        public ClanDonationInfo goldDonations;
        
        /// <summary>
        /// Averages progress over item goals with a positive requiredCount plus one slot counted
        /// for gold, then clamps to 0..1. Example: item progresses 1.0 and 0.5 with gold 0.5 give
        /// (1 + 0.5 + 0.5) / (2 + 1) ≈ 0.667.
        /// </summary>
        public float NextLevelProgress {
            get { return Mathf.Clamp01((this.itemDonations.Sum(item => item.Progress) + (this.goldDonations != null ? this.goldDonations.Progress : 0f)) / (this.itemDonations.Count(item => item.requiredCount > 0) + 1)); }
        }

        /// <summary>
        /// Starts with an empty list and array so NextLevelProgress and the update loop work before
        /// any packet arrives.
        /// </summary>
        public ClanLevelInfo() {
            this.itemDonations = new List<ClanDonationInfo>();
            this.benefits = new ClanLevelBenefitType[0];
        }

        public void UpdateCurrentLevel(sbyte level) {
            this.clanLevel = level;
            if (this.OnClanLevelUpdated != null) this.OnClanLevelUpdated(this.clanLevel);
        }

        public void UpdateNextLevelInfo(SM_NEXT_CLAN_LEVEL_INFO packet) {
            this.nextClanLevel = packet.nextClanLevel;
            // Benefits are copied into a new array, so this object does not share the packet's
            // array.
            this.benefits = new ClanLevelBenefitType[packet.benefits.Length];
            Array.Copy(packet.benefits, this.benefits, packet.benefits.Length);

            // The gold entry is created only the first time a positive required amount arrives;
            // later packets update it, or call RemoveItem when the requirement drops to zero.
            if (this.goldDonations == null) {
                if (packet.requiredGold > 0) {
                    this.goldDonations = new ClanDonationInfo {
                        productType = ProductType.CHIPS
                    };
                    // The third argument is the size of one donation step: requiredGold 1000 with
                    // 4 steps gives 250.
                    this.goldDonations.SetDonationInfo(packet.donatedGold, packet.requiredGold, packet.requiredGold / packet.goldDonationStepsCount);

                    if (this.OnNewDonationItemEntry != null) OnNewDonationItemEntry(this.goldDonations);
                }
            } else {
                if (packet.requiredGold > 0) this.goldDonations.SetDonationInfo(packet.donatedGold, packet.requiredGold, packet.requiredGold / packet.goldDonationStepsCount);
                else this.goldDonations.RemoveItem();
            }

            // Walks to the longer of the two lengths so entries can be updated, appended or
            // retired by index. Example: 3 stored and 2 in the packet means indexes 0 and 1 are
            // updated and index 2 gets RemoveItem.
            int maxLength = Mathf.Max(packet.itemDonations.Length, this.itemDonations.Count);
            for (int i = 0; i < maxLength; ++i) {
                bool doProcess = (i < packet.itemDonations.Length);
                if (doProcess) {
                    if (i < this.itemDonations.Count) this.itemDonations[i].SetDonationInfo(packet.itemDonations[i]);
                    else {
                        ClanDonationInfo info = new ClanDonationInfo(packet.itemDonations[i]);
                        this.itemDonations.Add(info);
                        if (this.OnNewDonationItemEntry != null) OnNewDonationItemEntry(info);
                    }
                } else {
                    this.itemDonations[i].RemoveItem();
                }
            }
            BoardcasetUpdateLevelInfo();
        }

        void BoardcasetUpdateLevelInfo() {
            Debug.Log("=== ClanLevelInfo.BoardcasetUpdateLevelInfo ===");
            if (this.OnUpdateLevelInfo != null) {
                this.OnUpdateLevelInfo();
            }
        }
    }
}
