/*
 * Outcome of speeding up a fishbowl: SUCCESS 0, INVALID 1, OUT_OF_VIDEO_OPENS 2.
 */
namespace Calleza.Enums
{
    public enum FishBowlSpeedUpResult
    {
        SUCCESS,
        INVALID,
        OUT_OF_VIDEO_OPENS
    }
}
