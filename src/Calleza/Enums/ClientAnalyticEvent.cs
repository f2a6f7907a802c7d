/*
 * Analytic event names the client can report, covering sharing, fishbowls, game sessions, network
 * quality, tournaments, clans and gifts.
 */
namespace Calleza.Enums
{
    public enum ClientAnalyticEvent
    {
        /// <summary>
        /// No explicit values, so each member's number is its position from 0; SHARE_RESULTS_SCREEN
        /// is 0 and CHANGE_CLAN_VISIBILITY is 46, and inserting a member shifts all that follow.
        /// </summary>
        SHARE_RESULTS_SCREEN,
        INVITE_FRIEND_THROUGH_SHARE,
        INVITE_FRIEND_TO_PLAY,
        FISH_BOWL_COUNT_ON_GAME_START,
        GAME_RESULTS_PLAYERS_VIEWED_COUNT,
        GAME_RESULT_OPEN_FISHBOWL_BY_CURRENCY,
        GAME_RESULT_OPEN_FISHBOWL_BY_VIDEO,
        GAME_RESULT_REWARDED_FISH_BOWL,
        GAME_RESULT_REWARDED_COIN,
        GAME_CONTINUE_INFO,
        PAID_FOR_RESPAWN,
        END_GAME_INFO,
        REQUEST_JOIN_GAME,
        GAME_STARTED,
        PURCHASE_REFERRAL_LOCATION,
        START_GAME_WITH_FISH,
        JOINED_WORLD,
        JOINED_LOBBY,
        CONNECTION_TYPE,
        NETWORK_TYPE,
        AVERAGE_PING,
        KD_SCORE,
        SUCCESSFUL_GAME,
        EATER_EVOLVED,
        FISH_KD_RATIO,
        FISH_BOWL_REWARD,
        MISSION,
        VIEW_QUESTS,
        REGISTER_TOURNAMENT,
        PLAY_TOURNAMENT_GAME,
        PLAY_INFINITE_MODE,
        PLAY_TIMED_MODE,
        CREATE_CLAN,
        SEARCH_CLAN,
        JOIN_CLAN,
        ACCEPT_CLAN_INVITE,
        SELECT_HAT,
        CLAN_CHAT,
        CLAN_ANNOUNCMENT,
        LEAVE_CLAN,
        CHALLENGE,
        CHALLENGE_RESULT,
        SEND_GIFT,
        START_GAME_ROOM,
        JOIN_GAME_ROOM,
        COLLECT_GIFT,
        CHANGE_CLAN_VISIBILITY,
    }
}
