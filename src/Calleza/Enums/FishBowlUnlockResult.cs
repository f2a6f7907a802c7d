/*
 * Outcome of unlocking a fishbowl: SUCCESS 0, OUT_OF_UNLOCKABLE_SLOTS 1, INVALID 2.
 */
namespace Calleza.Enums
{
    public enum FishBowlUnlockResult
    {
        SUCCESS,
        OUT_OF_UNLOCKABLE_SLOTS,
        INVALID
    }
}
