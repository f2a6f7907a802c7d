/*
 * Outcome of opening a fishbowl, SUCCESS 0 through OUT_OF_VIDEO_OPENS 3.
 */
namespace Calleza.Enums
{
    public enum FishBowlOpenResult
    {
        SUCCESS,
        NOT_ENOUGH_CONCURENCY,
        INVALID,
        OUT_OF_VIDEO_OPENS
    }
}
