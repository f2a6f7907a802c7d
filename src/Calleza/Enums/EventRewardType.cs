/*
 * Event reward kinds; NONE is 0, so a default value grants nothing.
 */
namespace Calleza.Enums
{
    public enum EventRewardType
    {
        NONE,
        /// <summary>
        /// Fish rarities run COMMON_FISH 1 to LEGENDARY_FISH 5, one above the matching Rarity
        /// values.
        /// </summary>
        COMMON_FISH,
        UNCOMMON_FISH,
        RARE_FISH,
        EPIC_FISH,
        LEGENDARY_FISH,
        FISHBOWL,
        ITEM,
        GOLD,
        PREMIUM_CURRENCY,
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
