/*
 * Outcome of feeding a fish, SUCCESS 0 through ERROR 3.
 */
namespace Calleza.Enums
{
    public enum FishFeedResult
    {
        SUCCESS,
        INVALID_FISH,
        INVALID_ITEM,
        ERROR
    }
}
