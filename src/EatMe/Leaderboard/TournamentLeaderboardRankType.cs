/*
 * Has one member, DAILY, which is also the default value 0.
 */
namespace EatMe.Leaderboard
{
    public enum TournamentLeaderboardRankType
    {
        DAILY
    }
}
