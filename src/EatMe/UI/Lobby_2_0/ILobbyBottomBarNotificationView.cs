using EatMe.Lobby;

namespace EatMe.UI.Lobby_2_0
{
    /// <summary>
    /// The badges of the lobby bottom bar: online friends and the social notification. The bar
    /// finds it among its children.
    /// </summary>
    public interface ILobbyBottomBarNotificationView
    {
        void ShowFriendNotification(bool _enabled);

        void ShowSocialNotification(bool _enabled);

        void UpdateFriendsOnlineCount(int count);

        void UpdateSocialNotificationText(string text);

        void OnBottomBarButtonClicked(LobbyBottomButtonState state);
    }
}
