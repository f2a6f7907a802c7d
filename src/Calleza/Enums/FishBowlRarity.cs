/*
 * Fishbowl kinds: EPIC 0 down to COMMON 3, then special bowls from GIANT_TANK 4 to CLAN_TANK 14.
 */
namespace Calleza.Enums
{
    public enum FishBowlRarity
    {
        /// <summary>
        /// This order is the reverse of Rarity, where COMMON is 0 and EPIC is 3, so the two do not
        /// convert by value.
        /// </summary>
        EPIC,
        RARE,
        UNCOMMON,
        COMMON,
        GIANT_TANK,
        MAGICAL_TANK,
        SUPER_MAGICAL_TANK,
        TUTORIAL,
        DAILY,
        DAILY_TASK,
        GIFT,
        DIAMOND,
        LEGENDARY,
        CHALLENGE,
        CLAN_TANK,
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
