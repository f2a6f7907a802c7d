/*
 * Five leaderboard scopes valued 0 to 4, from TOTAL to TOURAMENT.
 */
namespace EatMe.Leaderboard
{
    public enum ClientLeaderboardType
    {
        TOTAL,
        WEEKLY,
        DAILY,
        FRIENDS,
        TOURAMENT
    }
}
