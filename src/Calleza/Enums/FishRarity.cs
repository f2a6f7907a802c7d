/*
 * Three-level fish rarity, COMMON 0 to EPIC 2, marked with the Obsolete attribute.
 */
using System;

namespace Calleza.Enums
{
    [Obsolete]
    public enum FishRarity
    {
        COMMON,
        RARE,
        EPIC,
    }
}
