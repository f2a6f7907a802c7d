/*
 * View contract that shows a reward by long id, with title, message and a bowl template, and can
 * list leaderboard rows. It raises a claim event carrying a long and a separate leaderboard
 * request event.
 */
using EatMe.Trophy;
using BranoVex.Util;
using System;
using EatMe.Leaderboard;

namespace EatMe.OfflineReward
{
	public interface IOfflineRewardPopupView : IView
	{
		event Action <long> OnClaimClickedEvent;
		event Action OnRequestLeaderboardEvent;

		void ShowReward(long id, string title, string message, Calleza.Packets.FishBowlTemplate reward, bool hasLeaderboard);
		void UpdateMesaage(string msg);
		void ShowLeaderboard(ITrophyLeadboardPlayerData[] rankItems);
	}
}
