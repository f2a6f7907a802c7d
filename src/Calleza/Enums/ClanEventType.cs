/*
 * Kinds of clan event, valued implicitly 0 to 9 in declaration order.
 */
namespace Calleza.Enums
{
    public enum ClanEventType
    {
        BUFF_ACTIVATED,
        BUFF_DEACTIVATED,
        QUEST_COMPLETED,
        LEVELED_UP,
        HAT_UNLOCKED,
        PLAYER_JOINED_CLAN,
        PLAYER_LEFT_CLAN,
        PLAYER_KICKED_FROM_CLAN,
        PLAYER_CREATED_CLAN,
        DISBAND_LEADER_LEFT
    }
}
