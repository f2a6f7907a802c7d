/*
 * Outcome of upgrading a fish, SUCCESS 0 through NOT_ENOUGH_COINS 3.
 */
namespace Calleza.Enums
{
    public enum FishUpgradeResult
    {
        SUCCESS,
        INVALID,
        NOT_ENOUGH_CARDS,
        NOT_ENOUGH_COINS,
    }
}
