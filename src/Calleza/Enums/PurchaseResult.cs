/*
 * Purchase outcomes SUCCESS 0 to ALREADY_BOUGH 4, matching PurcahseResult member for member.
 */
namespace Calleza.Enums
{
    public enum PurchaseResult
    {
        SUCCESS,
        INVALID,
        ERROR,
        NOT_ENOUGH_CURRENCY,
        ALREADY_BOUGH,
    }
}
