/*
 * Fills the clan statistics panel: Awake localizes the heading once, and ClanStatisticsController
 * calls UpdateStats when the view loads and on each stats update, writing every counter as text.
 */
using EatMe.Util;
using Calleza.Packets;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    /// <summary>
    /// Clan statistics panel on the info page.
    /// </summary>
    public class ClanStatisticsView : BasicView
    {
        [SerializeField]
        private Text subjectValue;
        [SerializeField]
        private Text gamesPlayedValue;
        [SerializeField]
        private Text totalTrophiesValue;
        [SerializeField]
        private Text questsWonValue;
        [SerializeField]
        private Text hatsUnlockedValue;
        [SerializeField]
        private Text tournamentStarsValue;
        [SerializeField]
        private Text buffsActivatedValue;
        [SerializeField]
        private Text fishEatenValue;

        private void Awake()
        {
            // Only the heading is set here; the stat texts keep the prefab's content until
            // UpdateStats first runs.
            subjectValue.text = GetLocalization("Clan_Statistics");
        }

        /// <summary>
        /// stats must not be null; the controller checks this before calling. Values use plain
        /// ToString, so 12345 shows as "12345" with no grouping.
        /// </summary>
        public void UpdateStats(SM_CLAN_STATS stats)
        {
            gamesPlayedValue.text = stats.gamesPlayed.ToString();
            totalTrophiesValue.text = stats.totalTrophies.ToString();
            questsWonValue.text = stats.questsWon.ToString();
            hatsUnlockedValue.text = stats.hatsUnlocked.ToString();
            tournamentStarsValue.text = stats.tournamentStars.ToString();
            buffsActivatedValue.text = stats.buffsActivated.ToString();
            fishEatenValue.text = stats.fishEaten.ToString();
        }
    }
}
