/*
 * Leaderboard scope: GLOBAL 0 or LOCAL 1.
 */
namespace Calleza.Enums
{
    public enum LeaderboardType
    {
        GLOBAL,
        LOCAL,
    }
}
