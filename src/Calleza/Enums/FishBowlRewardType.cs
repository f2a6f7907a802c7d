/*
 * Reward kinds a fishbowl can hold: currencies, fish, fish feeding, resources, clan resources, a
 * tournament ticket and event items.
 */
namespace Calleza.Enums
{
    // MAP EVENT_REWARD_TYPE to @see FISH_BOWL_REWARD_TYPE
    public enum FishBowlRewardType
    {
        GOLD,                                     // Gold
        PREMIUM_CURRENCY,                                     // Shell
		/// <summary>
		/// RESERVED_26 to RESERVED_28 sit at 2–4 between the currencies and the fish, so
		/// COMMON_FISH is 5.
		/// </summary>
		RESERVED_26,
		RESERVED_27,
		RESERVED_28,
        /// <summary>
        /// EventRewardType has COMMON_FISH at 1 and GOLD at 8, so an integer cast between the two
        /// enums pairs different names.
        /// </summary>
        COMMON_FISH,
        UNCOMMON_FISH,
        RARE_FISH,
        EPIC_FISH,
        LEGENDARY_FISH,
        /// <summary>
        /// Each rarity group follows Rarity order, so a member is its group's COMMON value plus the
        /// Rarity value; RARE_FISH_FEEDING is 10 + 2 = 12.
        /// </summary>
        COMMON_FISH_FEEDING,
        UNCOMMON_FISH_FEEDING,
        RARE_FISH_FEEDING,
        EPIC_FISH_FEEDING,
        LEGENDARY_FISH_FEEDING,
        COMMON_RESOURCE,                        // COMMON PERL
        UNCOMMON_RESOURCE,                        // UNCOMMON PERL
        RARE_RESOURCE,                        // RARE PERL
        EPIC_RESOURCE,                        // EPIC PERL
        LEGENDARY_RESOURCE,                        // LEGANDARY PERL
        TOURNAMENT_TICKET,
        COMMON_CLAN_RESOURCE,                   // COMMON CLAN PEARL
        UNCOMMON_CLAN_RESOURCE,                   // UNCOMMON CLAN PEARL
        RARE_CLAN_RESOURCE,                   // RARE CLAN PEARL
        EPIC_CLAN_RESOURCE,                   // EPIC CLAN PEARL
        LEGENDARY_CLAN_RESOURCE,                   // LEGENDARY CLAN PEARL
        EVENT_ITEM,
        /// <summary>
        /// After EVENT_ITEM at 26, RESERVED_1 to RESERVED_25 take 27–51.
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
        RESERVED_14,
        RESERVED_15,
        RESERVED_16,
        RESERVED_17,
        RESERVED_18,
        RESERVED_19,
        RESERVED_20,
        RESERVED_21,
        RESERVED_22,
        RESERVED_23,
        RESERVED_24,
        RESERVED_25,
    }
}
