/*
 * Nine bottom-bar states. Hide is 0 and so the default, and the tabs run from Shop at 1 to
 * Challenge at 8.
 */
namespace EatMe.Lobby
{
    public enum LobbyBottomButtonState
    {
        Hide,
        Shop,
        Fishes,
        Battle,
        Friends,
        Leaderboard,
		Tournament,
        Clans,
        Challenge
    }
}
