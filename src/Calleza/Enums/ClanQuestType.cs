/*
 * Clan quest kinds numbered explicitly 0 through 36, with RESERVED_1 to RESERVED_13 continuing
 * implicitly at 37–49.
 */
namespace Calleza.Enums
{
    public enum ClanQuestType
    {
        /// <summary>
        /// Values match DailyTaskType for the same names only up to WIN_RARE_FISHBOWLS at 11;
        /// COLLECT_RESOURCES is 12 here but 17 there, so an integer cast between the two enums
        /// pairs different names.
        /// </summary>
        EAT_FISHES = 0,
        EAT_FISHES_0 = 1,
        EAT_FISHES_1 = 2,
        EAT_FISHES_2 = 3,
        EAT_FISHES_3 = 4,
        EAT_FISHES_4 = 5,
        EAT_FISHES_5 = 6,
        EAT_FISHES_6 = 7,
        WIN_FISHBOWLS = 8,
        WIN_COMMON_FISHBOWLS = 9,
        WIN_UNCOMMON_FISHBOWLS = 10,
        WIN_RARE_FISHBOWLS = 11,
        COLLECT_RESOURCES = 12,
        COLLECT_COMMON_RESOURCES = 13,
        COLLECT_UNCOMMON_RESOURCES = 14,
        COLLECT_RARE_RESOURCES = 15,
        COLLECT_EPIC_RESOURCES = 16,
        ATTACK = 17,
        SPLIT = 18,
        USE_SKILL = 19,
        NO_DYING = 20,
        GET_STUN = 21,
        TOP_1 = 22,
        TOP_3 = 23,
        TOP_5 = 24,
        TOP_10 = 25,
        PLAY_BATTLES = 26,
        ADD_FRIENDS = 27,
        DAILY_SHOP_PURCHASES = 28,
        GIVE_GIFTS = 29,
        WATCH_AD_VIDEOS = 30,
        BUY_A_SKIN = 31,
        PLAY_TOURNAMENT_BATTLES = 32,
        KILL_STREAK = 33,
        EVO_1_IN_GAME = 34,
        EVO_2_IN_GAME = 35,
        EVO_1_PIRANHA = 36,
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
        RESERVED_11,
        RESERVED_12,
        RESERVED_13,
    }
}
