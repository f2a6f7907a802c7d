/*
 * Outcomes of inviting a player to a clan, valued 0 to 10, with SUCCESS at 0 and UNKNOWN_ERROR
 * last.
 */
namespace Calleza.Enums
{
    public enum ClanInvitationResult
    {
        SUCCESS,
        NOT_IN_CLAN,
        NO_PERMISSION_TO_DO_THAT,
        ALREADY_IN_THIS_CLAN,
        PLAYER_DOESNT_EXIT,
        THIS_PLAYER_CANNOT_BE_INVITED,
        ALREADY_INVITED,
        CANNOT_RECEIVE_MORE_INVITATIONS,
        ALREADY_DECLINED,
        NO_ROOM_IN_CLAN,
        UNKNOWN_ERROR
    }
}
