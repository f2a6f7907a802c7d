/*
 * Result of master authentication, SUCCESS 0 through FB_ACCOUNT_ALREADY_EXIST_ON_DEVICE 5.
 */
namespace Calleza.Enums
{
    public enum MasterAuthResponse
    {
        SUCCESS,
        FAILED,
        ERROR,
        BANNED,
        NOT_ACTIVE,
        FB_ACCOUNT_ALREADY_EXIST_ON_DEVICE,
    }
}
