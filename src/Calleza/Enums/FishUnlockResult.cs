/*
 * Outcome of unlocking a fish, SUCCESS 0 through NOT_ENOUGH_CONCURENCY 3.
 */
namespace Calleza.Enums
{
    public enum FishUnlockResult
    {
        SUCCESS,
        INVALID,
        NOT_ENOUGH_ITEMS,
        NOT_ENOUGH_CONCURENCY,
    }
}
