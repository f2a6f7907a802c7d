/*
 * Special world object kinds: COIN 0, CLAN_CHEST 1, then RESERVED_1 to RESERVED_10 at 2–11.
 */
namespace Calleza.Enums
{
    public enum SpecialObjectType
    {
        COIN,
        CLAN_CHEST,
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
