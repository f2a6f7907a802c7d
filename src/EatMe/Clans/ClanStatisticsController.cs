using EatMe.Util;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.Clans
{
    /// <summary>
    /// Shows the clan's statistics from ClanInfoPD and redraws them on every stats update.
    /// </summary>
    public class ClanStatisticsController : BasicController<ClanStatisticsView>
    {
        public override void Initialize()
        {
            Singleton<ClansService>.Instance.clanInfo.OnClanStatsInfoUpdated += OnClanStatsInfoUpdated;
        }

        /// <summary>
        /// Stats that arrived while no view was loaded are drawn as soon as it loads.
        /// </summary>
        internal override void LoadView()
        {
            base.LoadView();

            OnClanStatsInfoUpdated();
        }

        private void OnClanStatsInfoUpdated()
        {
            var stats = Singleton<ClansService>.Instance.clanInfo.clanStats;

            if (View != null && stats != null)
            {
                View.UpdateStats(stats);
            }
        }
    }
}
