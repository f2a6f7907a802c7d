/*
 * Three friends-panel states, INACTIVE, WAITING and ACTIVE, valued 0 to 2.
 */
namespace EatMe.Leaderboard
{
    public enum LobbyLeaderboardFriendsState
    {
        INACTIVE,
        WAITING,
        ACTIVE
    }
}
