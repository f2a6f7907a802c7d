/*
 * Enumerates abnormal state kinds, numbered implicitly from zero in declaration order, then
 * reserved placeholder members.
 */
namespace Calleza.Enums
{
    public enum AbnormalStateType
    {
        CONFUSION,
        SHELL,
        SHELL_EAT_FOOD,
        SHELL_EAT_ALL,
        INVISIBLE,
        SPEED_UP,
        TELEPORTING,
        STUN,
        BLOW_UP,
        SOLAR_FLARE,
        SHRINK_DOWN,
        INVISIBLE_EAT_ALL,
        DASH_ATTACK,
        LURE,
        TORPEDO_SHOCKWAVE,
        /// <summary>
        /// Reserved members follow the fifteen named states, so their implicit values begin at 15.
        /// </summary>
        RESERVED_1,
        RESERVED_2,
        RESERVED_3,
        RESERVED_5,
        RESERVED_6,
        RESERVED_7,
        RESERVED_8,
        RESERVED_9,
        RESERVED_10
    }
}
