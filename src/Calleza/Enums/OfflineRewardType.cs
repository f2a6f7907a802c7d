/*
 * Rewards granted outside a live game, TROPHIES_LEADERBOARD 0 to CLAN_QUEST_REWARD 5, then
 * RESERVED_1 to RESERVED_10 at 6–15.
 */
namespace Calleza.Enums
{
    public enum OfflineRewardType
    {
        TROPHIES_LEADERBOARD,
        GIFT,
        TOURNAMENT,
        WELCOME_BONUS,
        WELCOME_BONUS_PAID,
        CLAN_QUEST_REWARD,
        RESERVED_1,
        RESERVED_2,
        RESERVED_3,
        RESERVED_4,
        RESERVED_5,
        RESERVED_6,
        RESERVED_7,
        RESERVED_8,
        RESERVED_9,
        RESERVED_10,
    }
}
