/*
 * Skill kinds numbered POO 0 through FRONT_POO_EXPLOSION 22.
 */
namespace Calleza.Enums
{
    public enum SkillType
    {
        /// <summary>
        /// Values differ from FishEggType even where names overlap; SMOKE is 17 here and 6 there.
        /// </summary>
        POO,
        CONFUSION,          // Emoticon
        POO_EXPLOSION,
        ELECTRIC_BOMB,
        SHELL,
        INVISIBLE,
        HERE_IM,            // Emoticon
        SPEED_UP,
        FOOD_TIME,
        LIVING_SHADOW,
        SUICIDE_ATTACK,
        TELEPORTATION,
        DANCE_PARTY,        // Emoticon
        SOLAR_FLARE,
        BLOW_UP,
        SHRINK_DOWN,
        AREA_DMG,
        SMOKE,
        DASH_ATTACK,
        LURE,
        TORPEDO,
        FOOD_POISON,
        FRONT_POO_EXPLOSION,

        /// <summary>
        /// Numbering continues after FRONT_POO_EXPLOSION, so RESERVED_1 to RESERVED_10 take 23–32.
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
    }
}
