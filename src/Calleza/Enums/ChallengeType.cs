/*
 * Challenge kinds: four named types valued 0 to 3, then reserved placeholders valued 4 to 13.
 */
namespace Calleza.Enums
{
    public enum ChallengeType
    {
        EAT_FISHES,
        NO_DYING,
        PLACE,
        KILL_STREAK,
        RESERVED_1,
        RESERVED_2,
        RESERVED_3,
        RESERVED_4,
        RESERVED_5,
        RESERVED_6,
        RESERVED_7,
        RESERVED_8,
        RESERVED_9,
        RESERVED_10
    }
}
