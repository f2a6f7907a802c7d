/*
 * BRONZE is pinned to 1, so SILVER to LEGENDARY are 2 to 5, and a default value of 0 names no
 * tier.
 */
namespace EatMe.GameData
{
    public enum TournamentTier
    {
        BRONZE = 1,
        SILVER,
        GOLD,
        DIAMOND,
        LEGENDARY
    }
}
