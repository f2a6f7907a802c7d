/*
 * Outcome of changing clan visibility, SUCCESS 0 through UNKNOWN_ERROR 4.
 */
namespace Calleza.Enums
{
    public enum VisibilityChangeResult
    {
        SUCCESS,
        NO_PERMISSION,
        INVALID_SETTING,
        NOT_IN_CLAN,
        UNKNOWN_ERROR,
    }
}
