namespace Calleza.Enums
{
    public enum DailyTaskType
    {
        // TOURNAMENT TASKS \\
        EAT_FISHES = 0,                    // .......... Daily task to eat a specific
        // number of fishes           
        EAT_FISHES_0 = 1,
        EAT_FISHES_1 = 2,
        EAT_FISHES_2 = 3,
        EAT_FISHES_3 = 4,
        EAT_FISHES_4 = 5,
        EAT_FISHES_5 = 6,
        EAT_FISHES_6 = 7,

        WIN_FISHBOWLS = 8,  // needed if task is to win a specific number 
        WIN_COMMON_FISHBOWLS = 9,          // of fishbowls
        WIN_UNCOMMON_FISHBOWLS = 10,
        WIN_RARE_FISHBOWLS = 11,

        /// <summary>
        /// Removed members keep values 12 to 16 occupied, so values stored under the old meanings
        /// do not map onto a new type.
        /// </summary>
        REMOVED_1 = 12,
        REMOVED_2,
        REMOVED_3,
        REMOVED_4,
        REMOVED_5,

        /// <summary>
        /// Explicitly set to 17 so the collect tasks sit after the five removed slots; the next
        /// four follow as 18 to 21.
        /// </summary>
        COLLECT_RESOURCES = 17,            // .......... Daily task to collect a specific
        COLLECT_COMMON_RESOURCES,          // .......... number of resources
        COLLECT_UNCOMMON_RESOURCES,
        COLLECT_RARE_RESOURCES,
        COLLECT_EPIC_RESOURCES,
        // TOURNAMENT TASKS \\


        // WORLD TASKS \\
        EAT_FISHES_ONE_GAME,               // .......... Eat x fish in one game
        ATTACK,                            // .......... Do x attacks
        SPLIT,                             // .......... Split x time
        USE_SKILL,                         // .......... use skill x time
        NO_DYING,                          // .......... Don't die in x games
        GET_STUN,                          // .......... get stunned x times
        TOP_1,                             // .......... reach Winner in x Fish Worlds games
        TOP_3,                             // .......... reach 1st-3rd Place in x Fish Worlds games
        TOP_5,                             // .......... reach 1st-5th Place in x Fish Worlds games  
        TOP_10,                            // .......... reach 1st-10th Place in x Fish Worlds games   
        PLAY_BATTLES,                      // .......... Play x Fish Battles games
        ADD_FRIENDS,                       // .......... Benefits from x new Friends (Same FB application)
        DAILY_SHOP_PURCHASES,              // .......... Make x purchases from the Daily Shop
        GIVE_GIFTS,                        // .......... Give Gifts x time
        WATCH_AD_VIDEOS,                   // .......... Watch x Fish Worlds ad video
        BUY_A_SKIN,                        // .......... Buy a new skin for you fish
        PLAY_TOURNAMENT_BATTLES,           // .......... Play x Tournament battles
        /// <summary>
        /// COLLECT_FISHES is inserted here but absent from ClanQuestType, so same-named members
        /// such as KILL_STREAK have different values in the two enums.
        /// </summary>
        COLLECT_FISHES,                    // .......... Collect x number of fishes
        KILL_STREAK,                       // .......... Kill streak ( killer )
        KILL_STREAK_ONE_GAME,              // .......... Kill streak in a game ( killer )
        /// <summary>
        /// REQUEST_GIFT is 41, making EVO_1_IN_GAME 42 and EVO_2_IN_GAME 43.
        /// </summary>
        REQUEST_GIFT,                      // .......... Request gift
                                           // WORLD TASKS \\

        EVO_1_IN_GAME,                     // .......... have at least one evo1 fish in game
        EVO_2_IN_GAME,                     // .......... have at least one evo2 fish in game
        EVO_1_PIRANHA,                     // .......... be piranha ( at least one evo 1 fish if another fish left the game that player is still playing as pirhana )

        /// <summary>
        /// Reserved members start at 45; replace one to add a task without shifting values.
        /// </summary>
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
}// namespace Calleza.Enums
