/*
 * Result codes for buying a fish; SUCCESS is 0, the default value.
 */
namespace Calleza.Enums
{
    public enum BuyFishResult
    {
        SUCCESS,
        ALREADY_BOUGHT,
        INVALID_REQUEST,
        NOT_ENOUGH_CHIPS
    }
}
