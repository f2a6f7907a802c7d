/*
 * Contract for the quest popup view. Callers display quests, show daily and weekly mission info
 * with a claim flag, and start or stop animations. Events report claims, closing, tooltip and
 * mission-refresh requests.
 */
using System;
using BranoVex.Util;
using EatMe.Tutorial;
using Calleza.Enums;

namespace EatMe.Mission
{
	public interface IQuestPopupView : IView, IGetLobbyTutorialAction
	{
		event Action<int> OnRequestClaimQuestEvent;
		event Action OnRequestCloseEvent;
		event Action OnRequestUpdateMissionsEvent;
		event Action<LobbyTutorialAction> OnRequestShowTooltipEvent;
		/// <summary>
		/// Pairs an int with a DailyTaskPeriod so a claim and a close arrive as a single event.
		/// </summary>
		event Action<int, DailyTaskPeriod> OnRequestClaimTaskAndClose;
		void DisplayQuestPopup(Mission[] Quests);
		void StartNewQuestAnimation();
		void StopAllCoroutines();
		void ShowMissionsInfo (Mission dailyMission, Mission weeklyMission, bool canClaimReward);
	}
}
