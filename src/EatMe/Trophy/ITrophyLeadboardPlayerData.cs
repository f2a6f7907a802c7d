/*
 * Read-only leaderboard row: name, trophy count, rank and rank change, player id, an own-player
 * flag, and badge and star display settings.
 */
namespace EatMe.Trophy
{
	public interface ITrophyLeadboardPlayerData
	{
		string PlayerName { get; }
		long Trophy { get; }
		int Rank { get; }
		long PlayerId { get; }
		bool IsMyPlayer { get; }
		bool ShowBadge { get; }
		bool ShowStars { get; }
		int Stars { get; }
		int RankDiff { get; }
	}
}
