/*
 * Five lobby leaderboard view kinds, valued 0 to 4 from RANK to JOIN_TOURAMENT.
 */
namespace EatMe.Leaderboard
{
    public enum LobbyLeaderboardViewType
    {
        RANK,
        REWARD,
        FRIENDS_LOCKED,
        FRIENDS_INACTIVE,
        JOIN_TOURAMENT
    }
}
