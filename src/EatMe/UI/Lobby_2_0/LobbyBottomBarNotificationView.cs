/*
 * Shows the two badges above the bottom bar: an online-friends count and a social message, such as
 * a pending request or a gift to collect. Both start hidden with a zero count, and each bottom-bar
 * state change either clears them or restores the friend badge.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;
using BranoVex.Util;
using EatMe.Lobby;
using EatMe.Tutorial;

namespace EatMe.UI.Lobby_2_0
{
    public class LobbyBottomBarNotificationView : MonoBehaviour, ILobbyBottomBarNotificationView
    {
        public TextMeshProUGUI FriendCountText;
        public Text SocialNotificationText;

        int upgradableFishes = 0;
        /// <summary>
        /// Holds the last count given to UpdateFriendsOnlineCount, so state changes can decide
        /// whether to restore the friend badge.
        /// </summary>
        int onlineFriends = 0;

        private int MaxNotification = 99;

        public GameObject FriendNotificationGroup;
        public GameObject SocialNotificationGroup;

        private void Awake()
        {
            ShowFriendNotification(false);
            ShowSocialNotification(false);
            UpdateFriendsOnlineCount(0);
        }

        public void ShowFriendNotification(bool _enabled)
        {
            FriendNotificationGroup.SetActive(_enabled);
        }

        public void ShowSocialNotification(bool _enabled)
        {
            SocialNotificationGroup.SetActive(_enabled);
        }

        public void UpdateFriendsOnlineCount(int count){
            onlineFriends = count;
            // The shown number is capped at 99, so 150 online shows 99; the stored count is not
            // capped.
            FriendCountText.text = Mathf.Min(count, MaxNotification).ToString();
        }

        public void OnBottomBarButtonClicked(LobbyBottomButtonState state)
        {
            switch(state)
            {
                case LobbyBottomButtonState.Friends:
                // Opening Friends or hiding the bar clears both badges.
                case LobbyBottomButtonState.Hide:
                    ShowFriendNotification(false);
                    ShowSocialNotification(false);
                    break;
                default:
                    // Any other state restores the friend badge only when the tutorial is done and
                    // friends are online; the social badge is left as it was.
                    bool enable = TutorialStateService.Instance.IsLobbyTutorialCompleted && onlineFriends > 0;
                    ShowFriendNotification(enable);
                    break;
            }
        }

        public void UpdateSocialNotificationText(string text)
        {
            SocialNotificationText.text = text;
        }
    }
}
