/// <summary>
/// In-game banner kinds. AnnouncmentService plays queued banners in this order.
/// </summary>
public enum AnnouncmentType
{
    BLACK_TRANSPARENT,
    KILL_COUNT,
    RANK_UP,
    LEADERBOARD,
    COIN
}
