/*
 * Purchase outcomes with the same members and values as PurchaseResult, SUCCESS 0 to ALREADY_BOUGH
 * 4.
 */
namespace Calleza.Enums
{
    public enum PurcahseResult
    {
        SUCCESS,
        INVALID,
        ERROR,
        NOT_ENOUGH_CURRENCY,
        ALREADY_BOUGH,
    }
}
