namespace EatMe.UI.Lobby {
    /// <summary>
    /// The friends page view of the lobby.
    /// </summary>
    public interface ILobbyFriendsView {
    }
}
