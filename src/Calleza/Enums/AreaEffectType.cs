/*
 * Kinds of area effect: seven named ones valued 0 to 6, then ten reserved placeholders valued 7 to
 * 16.
 */
namespace Calleza.Enums
{
    public enum AreaEffectType
    {
        CONFUSION,
        SOLAR_FLARE,
        DANCE_PARTY,
        AREA_DMG,
        LURE,
        FOOD_POISON,
        TORPEDO_EXPLOSION,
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
