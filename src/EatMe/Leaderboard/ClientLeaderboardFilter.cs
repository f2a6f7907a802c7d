/*
 * Chooses between individual and clan entries, valued 0 and 1.
 */
namespace EatMe.Leaderboard
{
    public enum ClientLeaderboardFilter
    {
        Individual,
        Clan
    }
}
