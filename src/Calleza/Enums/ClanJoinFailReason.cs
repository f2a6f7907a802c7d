/*
 * Reasons a clan join attempt can fail, numbered 0 (CLAN_DOESNT_EXIST) to 6 (UNKNOWN_ERROR).
 */
namespace Calleza.Enums
{
    public enum ClanJoinFailReason
    {
        CLAN_DOESNT_EXIST,
        CLAN_IS_PRIVATE,
        NO_ROOM,
        PENDING_REQUESTS_LIMIT_EXCEEDED,
        ALREADY_REQUESTED,
        ALREADY_IN_CLAN,
        UNKNOWN_ERROR,
    }
}
