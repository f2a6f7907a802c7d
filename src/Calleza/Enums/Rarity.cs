/*
 * Rarity tiers COMMON 0 to LEGENDARY 4; RESERVER_1 through RESERVED_5 take 5–9.
 */
namespace Calleza.Enums
{
    public enum Rarity
    {
        COMMON,
        UNCOMMON,
        RARE,
        EPIC,
        LEGENDARY,
        RESERVER_1,
        RESERVED_2,
        RESERVED_3,
        RESERVED_4,
        RESERVED_5,
    }
}
