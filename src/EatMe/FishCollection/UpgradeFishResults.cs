/*
 * Holds a fish's values before and after an upgrade: level, cards, the speed, split-power and
 * cooldown stats with their differences, skill level and stat, card costs and card rarity. Only
 * FishName is computed; all other fields are plain data.
 */
using EatMe.Character;
using Calleza.Enums;
using BranoVex.Util;

namespace EatMe.FishCollection
{
    public class UpgradeFishResults
    {
        public sbyte FishId;
        public int FishLevel;
        public int FishLevelAfterUpgrade;
        public int CurrentOwnedCards;
        public int OwnedCardsAfterUpgrade;
        public float NewSpeedStat;
        public float NewSpeedStatDifference;
        public float NewSplitPowerStat;
        public float NewSplitPowerDifference;
        public float NewCoolDownStat;
        public float NewCoolDownStatDifference;
        public int SkillId;
        public int SkillLevel;
        public int SkillNewLevel;
        public float NewSkillStat;
        public float NewSkillStatDifference;
        public string NewSkillStatUnit;
        public SkillStatType SkillStatType;
        public int CurrentUpgradeCostCard;
        public int CostCardAfterUpgrade;
        public Rarity FishCardRarity;

        /// <summary>
        /// Looks the fish up in FishCollectionService by FishId on every read, so FishId must
        /// identify a collected fish.
        /// </summary>
        public string FishName {get { return Singleton<FishCollectionService>.Instance.GetCollectedFish(FishId).Name; }}
    }
}
