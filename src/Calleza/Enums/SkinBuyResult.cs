/*
 * Outcome of buying a skin, SUCCESS 0 through NOT_ENOUGH_CURRENCY 3.
 */
namespace Calleza.Enums
{
    public enum SkinBuyResult
    {
        SUCCESS,
        INVALID,
        ALREADY_BOUGH,
        NOT_ENOUGH_CURRENCY,
    }
}
