using BranoVex.Util;

namespace EatMe.Analytics
{
    /// <summary>
    /// Counts of what the player did during this run of the game, kept for analytics.
    /// </summary>
    public class GameSessionAnalyticsService : Singleton<GameSessionAnalyticsService>
    {
        /// <summary>
        /// Respawns paid with coins from the continue screen.
        /// </summary>
        public int PaidRespawnCount { get; set; }
    }
}
