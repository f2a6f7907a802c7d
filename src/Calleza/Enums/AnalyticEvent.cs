/*
 * Names analytics events the app can report, covering menus, ads, purchases, sharing, friend
 * invites, volume settings and tutorial progress. Each is numbered implicitly from zero in
 * declaration order.
 */
namespace Calleza.Enums
{
    public enum AnalyticEvent
    {
        VIEW_TUTORIAL,
        RESTORE_PURCHASES,
        REWATCH_TUTORIAL,
        CONTACT_SUPPORT,
        VIEW_LEADERBOARD,
        CLICK_REVIEW_APP,
        SHOWN_INTERSTITIAL_AD,
        OPEN_INGAME_LEADERBOARD,
        SHARE_RESULTS_SCREEN,
        SHARE_FROM_LOBBY_SCREEN,
        ATTEMPT_BUY_NO_ADS,
        SOUND_VOLUME_STATE_UPDATED,
        MUSIC_VOLUME_STATE_UPDATED,
        UNLOCKED_ACHIEVEMENT,
        INVITE_FRIEND_THROUGH_FB,
        INVITE_FRIEND_THROUGH_SHARE,
        OPEN_PLAY_WITH_FRIENDS_FROM_LOBBY,
        OPEN_PLAY_WITH_FRIENDS_FROM_GAME_OVER,
        ATTEMPT_CONNECT_FB_FROM_LOBBY,
        ATTEMPT_CONNECT_FB_FROM_PLAY_WITH_FRIEND,
        JOIN_FRIEND_WORLD,
        INVITE_FRIEND_TO_PLAY,
        /// <summary>
        /// The tutorial events run contiguously from value 22 here through TUTORIAL_TOTAL at 30.
        /// </summary>
        TUTORIAL_CHOOSE_CONTROL,
        TUTORIAL_JOYSTICK,
        TUTORIAL_TAP_TO_MOVE,
        TUTORIAL_EAT_FOOD,
        TUTORIAL_SPLIT,
        TUTORIAL_REGROUP,
        TUTORIAL_POO,
        TUTORIAL_EAT_FISH,
        TUTORIAL_TOTAL,
        LAUNCHED_FROM_NOTIFICATION
    }
}
