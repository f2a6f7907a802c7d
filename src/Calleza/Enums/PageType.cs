/*
 * Main UI pages, with NONE at 0 and CHALLENGE at 8.
 */
namespace Calleza.Enums
{
    public enum PageType
    {
        NONE,
        SHOP,
        FISHES,
        BATTLE,
        FRIENDS,
        LEADERBOARD,
        TOURNAMENT,
        CLANS,
        CHALLENGE
    }
}
