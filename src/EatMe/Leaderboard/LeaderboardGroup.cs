/*
 * Two leaderboard groups, TROPHY as 0 and TOURNAMENT as 1.
 */
namespace EatMe.Leaderboard
{
    public enum LeaderboardGroup
    {
        TROPHY,
        TOURNAMENT
    }
}
