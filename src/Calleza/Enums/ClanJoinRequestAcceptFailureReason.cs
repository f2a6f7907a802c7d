/*
 * Reasons accepting a clan join request can fail, numbered 0 to 3.
 */
namespace Calleza.Enums
{
    public enum ClanJoinRequestAcceptFailureReason
    {
        NO_ROOM_IN_CLAN,
        REQUEST_DOESNT_EXIST,
        NO_PERMISSION,
        UNKNOWN_ERROR,
    }
}
