/*
 * Icon choices for challenges, with explicit values from 0 to 18.
 */
namespace Calleza.Enums
{
    public enum ChallengeIconType
    {
        FISHY_CHALLENGE_ICON = 0,
        DEEP_SEA_CHALLENGE_ICON = 1,
        PUFFED_UP_CHALLENGE_ICON = 2,
        RANDOM_CHALLENGE_ICON = 3,
        KILL_STREAK_CHALLENGE_ICON = 4,
        NO_DYING_CHALLENGE_ICON = 5,
        EAT_FISHES_CHALLENGE_ICON = 6,
        SWORDFISH_CHALLENGE_ICON = 7,

        /// <summary>
        /// WEB_URL sits after the eight icon kinds at value 8, and reserved values 9 to 18 follow
        /// it.
        /// </summary>
        WEB_URL = 8,

        RESERVED_1 = 9,
        RESERVED_2 = 10,
        RESERVED_3 = 11,
        RESERVED_4 = 12,
        RESERVED_5 = 13,
        RESERVED_6 = 14,
        RESERVED_7 = 15,
        RESERVED_8 = 16,
        RESERVED_9 = 17,
        RESERVED_10 = 18,
    }
}
