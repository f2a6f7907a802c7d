/*
 * Kinds of purchasable product, from CHIPS 0 to FISH 8.
 */
namespace Calleza.Enums
{
    public enum ProductType
    {
        CHIPS,
        PREMIUM_CURRENCY,
        UNLOCK_GAME,
        NO_ADS,
        CHEST,
        SKIN,
        ITEM,
        PACK,
        FISH,
        /// <summary>
        /// RESERVED_1 follows FISH at 8, so RESERVED_1 to RESERVED_20 take 9–28.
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
    }
}
