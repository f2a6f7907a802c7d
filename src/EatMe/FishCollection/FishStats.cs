/*
 * Holds one fish's battle statistics copied from a server stats-update packet and turns them into
 * localized display rows. UpdateStats overwrites every field at once. Until it runs, every value
 * is zero. GetFishStatisticsItems builds a new array on each call, naming each row through a
 * localization key made from the statistic's name.
 */
using Calleza.Packets;
using BranoVex.Util;
using SmartLocalization;

namespace EatMe.FishCollection
{
    public class FishStats
    {
        /// <summary>
        /// Filled with the statistic name, e.g. "FishStatsName_Deaths".
        /// </summary>
        private const string FISH_STATISTIC_NAME_KEY = "FishStatsName_{0}";

        

        public int TotalBattles { get; private set; }
        public int Deaths { get; private set; }
        public int TopOnePlacings { get; private set; }
        public int TopThreePlacings { get; private set; }
        public int FishEaten { get; private set; }
        public int LargestSize { get; private set; }
        public sbyte HighestEvo { get; private set; }
        public sbyte HighestKillStreak { get; private set; }
        public int Trophies { get; private set; }

        /// <summary>
        /// Values are copied as received, with no range checks or merging with earlier values.
        /// </summary>
        public void UpdateStats(SM_FISH_INFO_STATS_UPDATE fishStatsUpdate)
        {
            TotalBattles = fishStatsUpdate.totalBattles;
            Deaths = fishStatsUpdate.deaths;
            TopOnePlacings = fishStatsUpdate.topOnePlacings;
            TopThreePlacings = fishStatsUpdate.topThreePlacings;;
            FishEaten = fishStatsUpdate.fishEaten;
            LargestSize = fishStatsUpdate.largestSize;
            HighestEvo = fishStatsUpdate.highestEvo;
            HighestKillStreak = fishStatsUpdate.highestKillStreak;
            Trophies = fishStatsUpdate.trophies;
        }

        /// <summary>
        /// Builds eight rows in a fixed order for display. TopThreePlacings is stored but has no
        /// row among them.
        /// </summary>
        public FishStatisticsItem[] GetFishStatisticsItems()
        {
            FishStatisticsItem[] items = new[]{
                new FishStatisticsItem() { Name = GetFishStatsName("TotalBattles"), Statistics = TotalBattles.ToString()},
                new FishStatisticsItem() { Name = GetFishStatsName("Deaths"), Statistics = Deaths.ToString()},
                new FishStatisticsItem() { Name = GetFishStatsName("TopOnePlacings"), Statistics = TopOnePlacings.ToString()},
                new FishStatisticsItem() { Name = GetFishStatsName("FishEaten"), Statistics = FishEaten.ToString()},
                new FishStatisticsItem() { Name = GetFishStatsName("LargestSize"), Statistics = LargestSize.ToString()},
                new FishStatisticsItem() { Name = GetFishStatsName("HighestEvo"), Statistics = HighestEvo.ToString()},
                new FishStatisticsItem() { Name = GetFishStatsName("HighestKillStreak"), Statistics = HighestKillStreak.ToString()},
                new FishStatisticsItem() { Name = GetFishStatsName("Trophies"), Statistics = Trophies.ToString()},
                
            };

            return items;
        }

        private string GetFishStatsName(string name)
        {
            // The returned label is whatever LanguageManager holds for the built key.
            return LanguageManager.Instance.GetTextValue(string.Format(FISH_STATISTIC_NAME_KEY, name));
        }
    }
}
