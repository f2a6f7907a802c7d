/*
 * Egg kinds named after effects such as poo, explosions, smoke and torpedoes; POO is 0.
 */
namespace Calleza.Enums
{
    public enum FishEggType
    {

        POO,
        POO_II,
        EXPLOSION,
        HOOK,
        SHADOW,
        BOMB,
        SMOKE,
        EXPLOSION_II,
        TORPEDO,
        FRONT_EXPLOSION,
        FRONT_EXPLOSION_II,
        FRONT_EXPLOSION_III,

        /// <summary>
        /// Follows FRONT_EXPLOSION_III at 11, so RESERVED_1 to RESERVED_10 take 12–21.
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
