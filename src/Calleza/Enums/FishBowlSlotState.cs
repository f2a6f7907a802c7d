/*
 * States of a fishbowl slot: EMPTY 0, LOCKED 1, UNLOCKING 2.
 */
namespace Calleza.Enums
{
    public enum FishBowlSlotState
    {
        EMPTY,
        LOCKED,
        UNLOCKING
    }
}
