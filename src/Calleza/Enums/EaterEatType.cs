/*
 * Eat actions: EAT is 0, BITE is 1, and RESERVED_1 to RESERVED_10 occupy 2–11.
 */
namespace Calleza.Enums
{
    public enum EaterEatType
    {
        EAT,
        BITE,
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
