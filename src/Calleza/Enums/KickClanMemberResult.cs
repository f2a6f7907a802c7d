/*
 * Outcome of kicking a clan member, SUCCESS 0 through UNKNOWN_ERROR 3.
 */
namespace Calleza.Enums
{
    public enum KickClanMemberResult
    {
        SUCCESS,
        CANT_KICK_YOURSELF,
        YOU_HAVE_NO_PERMISSION_TO_DO_THAT,
        UNKNOWN_ERROR,
    }
}
