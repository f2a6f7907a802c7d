/*
 * Client-side model of one fish in the collection, built from SM_FISH_INFO and accepting rank,
 * stats and basic update packets. ApplyFullUpdate stores the rank, experience, skill and rarity
 * tables, then runs the ApplyPartialUpdate chain, where each overload casts its packet to the next
 * narrower type. Those tables must therefore exist before any partial update. Properties derive
 * rank, level, star and evolution figures from the tables and from the cumulative rank points and
 * experience, and a negative point total means the fish is unowned. Packet updates, skin purchase
 * or selection, and selection state all end by raising OnUpdated.
 */
using EatMe.Character;
using EatMe.GameData;
using Calleza.Enums;
using Calleza.Packets;
using SmartLocalization;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EatMe.FishCollection
{
    public class FishSet
    {
        public event Action OnUpdated;

        public const string FISH_SET_NAME_KEY_FORMAT = "FishSetName_{0}";
        
        public const string FISH_RARITY_KEY_FORMAT = "FishCardRarity_{0}";

        public const int MAX_SKIN = 8;

        public const int MAX_STAR_PER_RANK = 5;

        public const int MAX_RANK_PER_EVO = 5;

        /// <summary>
        /// Inventory item id left out of the feedable food count.
        /// </summary>
        private const short ITEM_ID_RANK_UP_ORB = 30000;
        
        public readonly int                            FishIndex;
        private         FishRankTemplatePacket[]       rankInfos;
        private         int[]                          lvlExpTable;
        public          SM_SKILL_INFO[]                evoSkills;
        public          sbyte[]                        maxRankByRarity;
        private         sbyte                          rank;
        private         float                          speed;
        private         float                          turningSpeed;
        private         float                          splitDistance;
        private         sbyte                          soundFxLvl;
        private         short                          respawnTime;
        private         EvolutionDataPacket[]          evosData;
        private         sbyte                          fishId;
        private         Rarity                         rarity;
        private         int                            cumulativeRankPoint;
        private         int                            cumulativeExp;
        private         sbyte                          fishLvl;
        private         sbyte                          skinId;
        private         long                           tournamentCooldownTimestamp;
        public          FishStats                      FishStats = new FishStats();

        /// <summary>
        /// Holds skins 0 to MAX_SKIN - 1, all created in the constructor; ids outside that range
        /// throw KeyNotFoundException in the indexers below.
        /// </summary>
        private readonly Dictionary<sbyte, FishSkinInfo> SkinInfos = new Dictionary<sbyte, FishSkinInfo>();

        /// <summary>
        /// fishId is set before Name because FishType reads it. Only skin 0 starts owned, and
        /// ApplyFullUpdate fills the rest of the state and raises OnUpdated.
        /// </summary>
        public FishSet(SM_FISH_INFO fishInfo, int index)
        {
            FishIndex = index;
            fishId = fishInfo.fishId;
            Name = LanguageManager.Instance.GetTextValue(string.Format(FISH_SET_NAME_KEY_FORMAT, FishType));
            for (sbyte i = 0; i < MAX_SKIN; i++)
            {
                FishSkinInfo skinInfo = new FishSkinInfo();
                skinInfo.Init(fishId, i);
                skinInfo.UpdateOwned(i == 0);
                SkinInfos.Add(i, skinInfo);
            }
            ApplyFullUpdate(fishInfo);
        }

        public FishRankTemplatePacket CurrentRankInfo { get { return GetRankInfo(rank); } }
          
        /// <summary>
        /// Past the last rank, GetRankInfo returns the last entry, so at the top rank this equals
        /// CurrentRankInfo.
        /// </summary>
        public FishRankTemplatePacket NextRankInfo    { get { return GetRankInfo(rank + 1); } }

        /// <summary>
        /// Computed as total points minus current rank cost, giving the points earned inside the rank.
        /// </summary>
        public int CurrentRankPointsInRankLevel { get { return TotalRankPoints - CurrentRankInfo.pointsCost; } }

        public sbyte FishId { get { return fishId; } }

        public FishType FishType { get { return (FishType) FishId; } }
          
        /// <summary>
        /// Points between this rank and the next; for example, costs 100 and 300 give 200, and at
        /// the top rank the result is 0.
        /// </summary>
        public int RankPointCostInRankLevel { get { return NextRankInfo.pointsCost - CurrentRankInfo.pointsCost; } }

        public int TotalRankPoints { get { return cumulativeRankPoint; } }

        /// <summary>
        /// Cumulative experience at the last level this rank allows, read from lvlExpTable at
        /// RankMaxLevel - 1.
        /// </summary>
        public int RankMaxExp { get { return lvlExpTable[RankMaxLevel - 1]; } }

        public int RankMaxLevel { get { return rankInfos[rank].maxLevel; } }

        public Rarity Rarity { get { return rarity; } }

        public sbyte Level { get { return fishLvl; } }

        public sbyte Rank { get { return rank; } }

        /// <summary>
        /// Rarity indexes maxRankByRarity, clamped into the table so that rarities beyond its end
        /// use the last cap.
        /// </summary>
        public int RarityMaxRank { get { return maxRankByRarity[Mathf.Clamp(((int) rarity), 0, maxRankByRarity.Length - 1)]; } }
          
        public int MaxRank { get { return maxRankByRarity.Last(); } }

        public bool Selected { get; private set; }

        /// <summary>
        /// A negative rank point total marks a fish the player does not own; zero already counts as
        /// owned.
        /// </summary>
        public bool OwnsFish { get { return cumulativeRankPoint >= 0; } }

        public sbyte ActiveSkinId { get { return skinId; } }
          
        public bool IsRarityUp { get; private set; }
          
        public bool IsRankUp { get; private set; }
          
        public bool IsNewFish { get; private set; }

        /// <summary>
        /// Feeding stays open until the rank reaches the cap of the current rarity, while
        /// IsFullyFeed compares against the highest cap in the table.
        /// </summary>
        public bool FeedingAvailable { get { return rank < RarityMaxRank; } }

        public bool IsFullyFeed { get { return rank >= MaxRank; } }
          
        public float CurrentExpRatioInLevel { get { return GetExpRatio(TotalExp); } }

        /// <summary>
        /// Experience gained since the previous level's threshold. At level 0, the lookup of level
        /// -1 gives 0, so the whole total counts.
        /// </summary>
        public int CurrentExpInLevel { get { return TotalExp - GetExpCostByLevel(Level - 1); } }

        public int ExpCostInLevel { get { return TotalExpToNextLevelCost - GetExpCostByLevel(Level - 1); } }

        public int TotalExp { get { return cumulativeExp; } }

        public int TotalExpToNextLevelCost { get { return GetExpCostByLevel(Level); } }

        public string Name { get; private set; }

        public float NormalizedRankPoint { get { return GetRankPointRatio(TotalRankPoints); } }

        /// <summary>
        /// Counts item kinds, not amounts: each held item with a positive amount and positive rank
        /// points adds one, except the rank-up orb.
        /// </summary>
        public int NumbersOfFood4Feed { get { return EatMe.Scripts.GameData.GameDataContainer.PlayerData.Items.Where(pair => pair.Key != ITEM_ID_RANK_UP_ORB && pair.Value.Amount > 0 && pair.Value.RankPoints > 0).Count(); } }

        public bool IsBlackNeeded { get { return !OwnsFish && (int) rarity >= 2; } }

        public int TotalEvolutions { get { return evosData.Length; } }

        /// <summary>
        /// One evolution per MAX_RANK_PER_EVO ranks plus one for owning the fish, capped at the
        /// evolution count; for example, an owned fish at rank 7 gives 7/5 + 1 = 2.
        /// </summary>
        public int CollectedEvolutions { get { return Math.Min(rank / MAX_RANK_PER_EVO + (OwnsFish ? 1 : 0), evosData.Length); } }
        public EvolutionDataPacket[] Evolutions { get { return evosData; } }

        private void BoardcastFishSetUpdateEvent()
        {
            if (OnUpdated != null)
                OnUpdated();
        }

        /// <summary>
        /// Seconds from DateTime.Now until the tournament cooldown timestamp; the value is negative
        /// once that time has passed.
        /// </summary>
        public int CoolDownRemainTimeInSec
        {
            get
            {
                DateTime tournamentBoosterEndTime = BranoVex.Util.DateUtil.GetDateTime(tournamentCooldownTimestamp);
                return (int) (tournamentBoosterEndTime - DateTime.Now).TotalSeconds;
            }
        }

        public EvolutionDataPacket GetEvolutionInfo(int evolutionIndex)
        {
            return evosData[evolutionIndex];
        }

        /// <summary>
        /// Ranks at or past the end of the table map to the last entry.
        /// </summary>
        public FishRankTemplatePacket GetRankInfo(int rank)
        {
            return rankInfos[rank < rankInfos.Length ? rank : rankInfos.Length - 1];
        }

        /// <summary>
        /// The tables must be stored before the rank update runs, since that update reads evoSkills
        /// and maxRankByRarity.
        /// </summary>
        internal void ApplyFullUpdate(SM_FISH_INFO fullInfo)
        {
            rankInfos       = fullInfo.rankInfos;
            lvlExpTable     = fullInfo.lvlExpTable;
            evoSkills       = fullInfo.evoSkills;
            maxRankByRarity = fullInfo.maxRankByRarity;
            ApplyPartialUpdate((SM_FISH_INFO_RANK_UPDATE) fullInfo);
        }

        internal void ApplyPartialUpdate(SM_FISH_INFO_RANK_UPDATE rankUpdate)
        {
            rank          = rankUpdate.rank;
            speed         = rankUpdate.speed;
            turningSpeed  = rankUpdate.turningSpeed;
            splitDistance = rankUpdate.splitDistance;
            soundFxLvl    = rankUpdate.soundFxLvl;
            respawnTime   = rankUpdate.respawnTime;
            // The array is sized to the longer of the packet's evolutions and the skill table, and
            // missing slots get fresh packets. evoSkills[i] is read for every slot, so it must be
            // at least as long as the packet's evolutions.
            evosData      = new EvolutionDataPacket[Mathf.Max(rankUpdate.evosData.Length, evoSkills.Length)];
            // For an owned fish, evolution i counts as unlocked once the new rank set above
            // reaches MAX_RANK_PER_EVO * i; for example, rank 7 unlocks evolutions 0 and 1.
            for (sbyte i = 0; i < Mathf.Max(rankUpdate.evosData.Length, evoSkills.Length); i++)
            {
                if (i < rankUpdate.evosData.Length)
                {
                    evosData[i] = rankUpdate.evosData[i];
                }
                else
                {
                    evosData[i] = new EvolutionDataPacket();
                }
                // Unlock and black flags read the incoming rank points and rarity, since the stored
                // fields are set later in the chain.
                evosData[i].Init(rankUpdate.fishId, i, GetMaxStarOfEvo(i), rankUpdate.rankPoints >= 0 && !(rank < MAX_RANK_PER_EVO * i), rankUpdate.rarity, evoSkills[i], rankUpdate.rankPoints < 0 && (int) rankUpdate.rarity >= 2);
            }
            // Continues the chain with the same packet viewed as a stats update.
            ApplyPartialUpdate((SM_FISH_INFO_STATS_UPDATE) rankUpdate);
        }

        internal void ApplyPartialUpdate (SM_FISH_INFO_STATS_UPDATE fishStatsUpdate)
        {
            FishStats.UpdateStats(fishStatsUpdate);
            ApplyPartialUpdate((SM_FISH_INFO_UPDATE)fishStatsUpdate);

        }

        /// <summary>
        /// The three change flags compare the incoming packet with the stored values, so they must
        /// run before the assignments below overwrite rarity and rank points. For example, stored
        /// points -1 and incoming points 0 set IsNewFish.
        /// </summary>
        internal void ApplyPartialUpdate(SM_FISH_INFO_UPDATE updateInfo)
        {
            IsRarityUp                  = rarity < updateInfo.rarity;
            // Rank-up compares rank levels, not raw points, so extra points within the same rank
            // leave it false.
            IsRankUp                    = GetRankLevelByRankPoint(updateInfo.rankPoints) > GetRankLevelByRankPoint(cumulativeRankPoint);
            IsNewFish                   = !OwnsFish && !(updateInfo.rankPoints < 0);
            rarity                      = updateInfo.rarity;
            cumulativeExp               = updateInfo.exp;
            skinId                      = updateInfo.skinId;
            fishLvl                     = updateInfo.fishLvl;
            cumulativeRankPoint         = updateInfo.rankPoints;
            tournamentCooldownTimestamp = updateInfo.tournamentCooldownTimestamp;
            
            BoardcastFishSetUpdateEvent();
        }

        public void UpdateFishSkinInfo(sbyte skinId, int cost)
        {
            SkinInfos[skinId].UpdateCost(cost);
        }

        public bool IsOwnedSkin(sbyte skinId)
        {
            return SkinInfos[skinId].Owned;
        }

        /// <summary>
        /// Marks the skin owned and raises OnUpdated without changing the active skin.
        /// </summary>
        public void PurchaseSkin(sbyte skinId)
        {
            SkinInfos[skinId].UpdateOwned(true);
            ForceUpdate();
        }

        public void UpdateSelectedSkin(sbyte skinId)
        {
            this.skinId = skinId;
            ForceUpdate();
        }

        public void UpdateSelectedState(bool selected)
        {
            Selected = selected;
            BoardcastFishSetUpdateEvent();
        }

        public void ForceUpdate()
        {
            BoardcastFishSetUpdateEvent();
        }

        /// <summary>
        /// Counts how often a bonus type appears in ranks 0 to rank - 1, leaving out the given
        /// rank; for example, a bonus in ranks 1 and 3 gives 1 for rank 3.
        /// </summary>
        private int GetBonusLevel(int rank, BonusType type)
        {
            int count = 0;
            for (int i = 0; i < rank; i++)
            {
                count += rankInfos[i].bonuses.Count(info => info.bonus == type);
            }
            return count;
        }

        public FishSkinInfo[] AllSkinsInfo
        {
          get { return SkinInfos.Values.ToArray(); }
        }

        public IEnumerable<FishSkinInfo> AvailableSkins
        {
          get { return SkinInfos.Values.Where(skin => skin.IsAvailable); }
        }

        public FishSkinInfo GetFishSkinInfo(sbyte skinId)
        {
            return SkinInfos[skinId];
        }

        /// <summary>
        /// Ranks outside the table give an empty array, so at the top rank this returns no bonuses.
        /// </summary>
        public FishBonusInfo[] GetNextRankBonuses()
        {
            return GetRankBonusInfos(rank + 1);
        }

        public FishBonusInfo[] GetRankBonusInfos()
        {
            return GetRankBonusInfos(rank);
        }

        public FishBonusInfo[] GetAllRankBonuses()
        {
            List<FishBonusInfo> bonuses = new List<FishBonusInfo>();
            for (int i = 0; i < rankInfos.Length; i++)
            {
                bonuses.AddRange(GetRankBonusInfos(i));
            }
            return bonuses.ToArray();
        }

        private FishRankBonus[] GetRankBonuses(int rank)
        {
            if (rank >= 0 && rank < rankInfos.Length) return rankInfos[rank].bonuses;
            return new FishRankBonus[0];
        }

        /// <summary>
        /// The parameter shadows the field: IsLocked compares the fish's current rank (this.rank)
        /// with the requested one, and UnlockAtLevel is the requested rank.
        /// </summary>
        public FishBonusInfo[] GetRankBonusInfos(int rank)
        {
            FishRankBonus[] bonuses = GetRankBonuses(rank);
            FishBonusInfo[] bonusInfos = new FishBonusInfo[bonuses.Length];
            for (int i = 0; i < bonusInfos.Length; i++)
            {
                bonusInfos[i] = new FishBonusInfo()
                {
                    IsLocked       = (this.rank < rank),
                    bonusType      = bonuses[i].bonus,
                    bonusMod       = bonuses[i].bonusMod,
                    UnlockAtLevel  = rank,
                    BonusLevel     = GetBonusLevel(rank, bonuses[i].bonus),
                };
            }
            return bonusInfos;
        }

        /// <summary>
        /// Returns 1 when the rank has no further cost or the points reach the cost of the rarity's
        /// cap. For example, costs 0, 100, 300 with 150 points give 50/200 = 0.25.
        /// </summary>
        public float GetRankPointRatio(float totalRankPoint)
        {
            float rankPointInRank = GetRankPointInRankByTotalRankPoint(totalRankPoint);
            float rankPointCostInRank = GetRankPointCostInRankByTotalRankPoint(totalRankPoint);
            if(rankPointCostInRank == 0 || totalRankPoint >= GetRankInfo(RarityMaxRank).pointsCost) return 1;
            return Mathf.Clamp01(rankPointInRank / rankPointCostInRank);
        }

        public float GetRankPointInRankByTotalRankPoint(float totalRankPoint)
        {
            int rank = GetRankLevelByRankPoint(totalRankPoint);
            return totalRankPoint - GetRankInfo(rank).pointsCost;
        }

        public float GetRankPointCostInRankByTotalRankPoint(float totalRankPoint)
        {
            int rank = GetRankLevelByRankPoint(totalRankPoint);
            return GetRankInfo(rank + 1).pointsCost - GetRankInfo(rank).pointsCost;
        }

        /// <summary>
        /// Scans from the top rank down and returns the first rank whose cost the points reach. For
        /// example, costs 0, 100, 300 with 150 points give rank 1, and totals below every cost give
        /// 0.
        /// </summary>
        public int GetRankLevelByRankPoint(float totalRankPoint)
        {
            for (int i = rankInfos.Length - 1; i >= 0; i--)
            {
                if (totalRankPoint >= rankInfos[i].pointsCost)
                {
                    return i;
                }
            }
            return 0;
        }

        public float GetExpRatio(float levelExp, float levelCost)
        {
            return levelCost > 0 ? Mathf.Clamp01(levelExp / levelCost) : 0;
        }

        /// <summary>
        /// Progress within the current level; for example, table 0, 100, 250 with 150 experience
        /// gives level 1 and 50/150. At the rank's level cap the next-level cost equals the current
        /// one, so the ratio is 0.
        /// </summary>
        public float GetExpRatio(float totalExp)
        {
            int level = GetLevelByExp((int) totalExp);
            int levelCost = GetExpCostByLevel(Mathf.Min(level + 1, RankMaxLevel)) - GetExpCostByLevel(level);
            float levelExp = totalExp - GetExpCostByLevel(level);
            return GetExpRatio(levelExp, levelCost);
        }

        /// <summary>
        /// Returns the highest table index the experience reaches, capped at RankMaxLevel; totals
        /// below every entry give 0.
        /// </summary>
        public int GetLevelByExp(int totalExp)
        {
            for (int i = lvlExpTable.Length - 1; i >= 0; i--)
            {
                if (totalExp >= lvlExpTable[i])
                {
                    return Mathf.Min(i, RankMaxLevel);
                }
            }
            return 0;
        }

        /// <summary>
        /// Levels outside the table cost 0, which the level math above relies on for level -1.
        /// </summary>
        public int GetExpCostByLevel(int level)
        {
            return level >= 0 && level < lvlExpTable.Length ? lvlExpTable[level] : 0;
        }

        /// <summary>
        /// Integer division groups MAX_RANK_PER_EVO ranks per evolution: ranks 0-4 give 0 and ranks
        /// 5-9 give 1.
        /// </summary>
        public sbyte GetEvolutionIdByRankPoint(float totalRankPoint)
        {
            int rank = GetRankLevelByRankPoint(totalRankPoint);
            return (sbyte) Mathf.FloorToInt(rank / MAX_RANK_PER_EVO);
        }

        /// <summary>
        /// Stars shown for an evolution, capped at MAX_STAR_PER_RANK; for example, rank 7 gives 5
        /// stars for evolution 0, 3 for evolution 1 and -2 for evolution 2.
        /// </summary>
        public int GetStarOwned(int fishRank, sbyte evoId)
        {
            int rankInEvo = evoId * MAX_RANK_PER_EVO;
            return Mathf.Min(fishRank - rankInEvo + 1, MAX_STAR_PER_RANK);
        }

        /// <summary>
        /// Uses the highest cap in maxRankByRarity, so that table must be set first.
        /// </summary>
        public int GetMaxStarOfEvo(sbyte evoId)
        {
            return GetStarOwned(MaxRank, evoId);
        }

        public int GetStarOwned(sbyte evoId)
        {
            return GetStarOwned(rank, evoId);
        }

        public bool IsEvolutionUnlocked(int evoId)
        {
            return OwnsFish && !(rank < MAX_RANK_PER_EVO * evoId);
        }

        /// <summary>
        /// True when the next level would reach RankMaxLevel, for example level 9 with a cap of 10.
        /// </summary>
        public bool IsNearMaxLevel(int level)
        {
            return (level + 1) >= RankMaxLevel;
        }

        /// <summary>
        /// True only when the next rank equals the rarity cap exactly, not when the fish is already
        /// at or past it.
        /// </summary>
        public bool IsNearMaxRank(int rank)
        {
            return rank + 1 == RarityMaxRank;
        }
    }
}
