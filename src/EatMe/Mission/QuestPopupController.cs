/*
 * Runs the lobby quest popup. It listens to the view's request events and to MissionService
 * quest-state updates, and redraws the mission list. Quest claims go to the OnRequestClaimQuest
 * listener, while daily or weekly task claims go straight to MissionService. Each redraw checks
 * for a tutorial step before the new-quest animation. One tutorial controller is created on first
 * use and reused, and its done event moves through the intro steps until the intro tooltip is
 * stored as seen in player prefs.
 */
using System;
using System.Linq;

using Calleza.Enums;
using EatMe.GameState;
using BranoVex.Util;
using EatMe.Scripts.Util;
using BranoVex.Util.TaskManager;
using EatMe.Tutorial;
using EatMe.Config;

namespace EatMe.Mission
{
	public class QuestPopupController : PopupViewController<QuestPopupController, IQuestPopupView>
	{
		/// <summary>
		/// The view sends this id when nothing can be claimed, and both claim handlers ignore it.
		/// </summary>
		const int NO_CLAIM_AVAILABLE = -1;
		int claimableTaskId;
		LobbyTutorialActionController tutorial;
		LobbyTutorialAction tutAction;

		/// <summary>
		/// Set by ShowLobbyTutorial and cleared by OnActionDone and Hide. While it is true, the
		/// quest animation waits an extra frame and Hide closes the tutorial first.
		/// </summary>
		bool IsShowingLobbyTutorial = false;

		public event Action OnClosedEvent;
		public event Action<int> OnRequestClaimQuest;

		protected override void Awake()
		{
			base.Awake();
			View.OnRequestClaimQuestEvent += OnRequestClaimQuestReward;
			View.OnRequestCloseEvent += OnRequestClosePopup;
			View.OnRequestUpdateMissionsEvent += OnRequestUpdateMissions;
			View.OnRequestShowTooltipEvent += OnRequestShowTooltip;
			View.OnRequestClaimTaskAndClose += OnRequestClaimTaskAndClose;
			// Starts hidden once wiring is done. This calls base.Hide directly because no tutorial
			// controller exists yet.
			base.Hide();

			Singleton<MissionService>.Instance.OnQuestStatesUpdated += OnQuestStatesUpdated;
		}

		public override void OnAndroidBackButtonClicked ()
		{
			// While the tutorial locks input, the back button asks the back-button service to exit
			// instead of closing the popup.
			if ( tutorial != null && tutorial.isLockedInput ) {
				MonoSingleton<ServiceBackButton>.Instance.OnRequestExit ();
			}
			else {
				base.OnAndroidBackButtonClicked ();
			}
		}

		private void OnRequestClaimTaskAndClose(int id, DailyTaskPeriod period)
		{
			if(id != NO_CLAIM_AVAILABLE)
			{
				Singleton<MissionService>.Instance.ClaimDailyTaskReward((sbyte)id, period);
			}
			// The popup closes whether or not a claim was made.
			OnRequestClosePopup();
		}

		private void OnRequestClaimQuestReward(int taskId)
		{
			if ( taskId != NO_CLAIM_AVAILABLE ) {
				OnRequestClaimQuest( taskId );
			}
		}

		private void OnRequestClosePopup()
		{
			// Stops the view's coroutines so a pending quest animation does not keep running on a
			// hidden popup.
			View.StopAllCoroutines();
			Hide();

			if ( OnClosedEvent != null ) {
				OnClosedEvent();
			}
		}

		public override void Hide()
		{
			if( tutorial != null && IsShowingLobbyTutorial ) {
				tutorial.Hide();
				IsShowingLobbyTutorial = false;
			}
			base.Hide();
		}

		void OnRequestShowTooltip(LobbyTutorialAction action)
		{
			Singleton<TooltipService>.Instance.ShowTooltip(action, null);
		}

		private void OnRequestUpdateMissions()
		{
			View.DisplayQuestPopup( Singleton<MissionService>.Instance.GetQuestMisions() );
			// The BUY_SKIN lookup only decides whether to run the tutorial check; the mission
			// itself is not used.
			Mission buyTutMission = Singleton<MissionService>.Instance.GetTutorialQuest(TutorialQuestType.BUY_SKIN, false);
			if(buyTutMission != null)
			{
				TryLobbyTutorialBeforeStartAnimation ();
			}
		}

		private void OnQuestStatesUpdated()
		{
			// Updates that arrive while the popup is hidden are dropped, because Show redraws
			// everything anyway.
			if ( isVisible ) {
				View.DisplayQuestPopup( Singleton<MissionService>.Instance.GetQuestMisions() );
				if ( !IsShowingLobbyTutorial ) TryLobbyTutorialBeforeStartAnimation ();
				else {
					View.StartNewQuestAnimation ();
				}
			}
		}

		void TryLobbyTutorialBeforeStartAnimation()
		{
			LobbyTutorial ();
			// Waits for the end of the frame so a step just shown by LobbyTutorial is in place. If
			// one is showing, it waits one more frame before starting the animation.
			MonoSingleton<UnityTaskManager>.Instance.StartWaitForEndOfFrame ( () => {
				if(IsShowingLobbyTutorial)
					MonoSingleton<UnityTaskManager>.Instance.StartWaitForEndOfFrame(View.StartNewQuestAnimation);
				else View.StartNewQuestAnimation ();
			});
		}

		public override void Show()
		{
			if (Singleton<GameStateService>.Instance.CurrentState == Calleza.Enums.GameState.LOBBY) {
				UnityEngine.Debug.Log ("=== QuestPopupController Show ===");
				// The claim flag is true when any period mission in MissionPeriod is Completed.
				Mission buyQuestMission = Singleton<MissionService>.Instance.MissionPeriod.Values.FirstOrDefault (m => m.Completed);
				Show (Singleton<MissionService>.Instance.GetQuestMisions (), Singleton<MissionService>.Instance.MissionPeriod[DailyTaskPeriod.DAILY],
					  Singleton<MissionService>.Instance.MissionPeriod[DailyTaskPeriod.WEEKLY], (buyQuestMission != null));
			}
		}

		private void Show(Mission[] missions, Mission daily, Mission weekly, bool canCliamTask)
		{
			View.DisplayQuestPopup( missions );
			View.ShowMissionsInfo( daily, weekly, canCliamTask );
			base.Show();

			TryLobbyTutorialBeforeStartAnimation ();
		}

		void LobbyTutorial()
		{
			// The PROVING_GROUNDS_I quest takes precedence. If already claimed, the intro is only
			// marked seen. If completed, it is marked seen and the claim step is shown. Otherwise
			// the intro is shown if not yet seen. When that quest is absent, the buy-skin intro is
			// shown if such a quest exists.
			Mission missionTuto = Singleton<MissionService>.Instance.GetTutorialQuest ( TutorialQuestType.PROVING_GROUNDS_I, true );
			if ( missionTuto != null ) {
				if ( missionTuto.HasClaimed ) {
					MonoSingleton<ConfigService>.Instance.SetPlayerPref ( ConfigNames.TUTORIAL_QUEST_INTRO_TOOLTIP, true );
				}
				else if ( missionTuto.Completed ) {
					MonoSingleton<ConfigService>.Instance.SetPlayerPref ( ConfigNames.TUTORIAL_QUEST_INTRO_TOOLTIP, true );
					ShowLobbyTutorial ( View.GetLobbyTutorialAction ( LobbyTutorialState.TAP_QUEST_CLIAM_REWARD ) );
				}
				else if ( !MonoSingleton<ConfigService>.Instance.GetConfigBool ( ConfigNames.TUTORIAL_QUEST_INTRO_TOOLTIP ) ) {
					ShowLobbyTutorial ( View.GetLobbyTutorialAction ( LobbyTutorialState.INTRO_QUEST ) );
				}
			}
			else {
				if ( Singleton<MissionService>.Instance.HasBuySkinQuest () ) {
					missionTuto = Singleton<MissionService>.Instance.GetTutorialQuest ( TutorialQuestType.BUY_SKIN, false );
					ShowLobbyTutorial ( View.GetLobbyTutorialAction ( LobbyTutorialState.INTRO_BUY_SKIN_QUEST ) );
				}
			}
		}

		void ShowLobbyTutorial(LobbyTutorialAction action)
		{
			// The view can return null for a state. In that case no field changes and only a log
			// line is written.
			if ( action != null ) {
				tutAction = action;
				IsShowingLobbyTutorial = true;
				// The controller is created and subscribed only once, so OnActionDone is never
				// attached twice, and later steps reuse it.
				if ( tutorial == null ) {
					tutorial = new LobbyTutorialActionController ( action );
					tutorial.OnActionDoneEvent += OnActionDone;
				}
				tutorial.Show ( action, null );
				BranoVex.Util.Debug.Log ("Show Lobby Quest tutorial action");
			}
			else BranoVex.Util.Debug.Log ("Cannot show Lobby Quest tutorial action");
		}

		void OnActionDone()
		{
			IsShowingLobbyTutorial = false;
			BranoVex.Util.Debug.Log ("OnActionDone " + tutAction.tutorialState);
			// tutAction is the last step shown, so the switch moves on from it. INTRO_QUEST goes
			// to INTRO_QUEST_1 when the view has that step, and otherwise straight to
			// CLOSE_QUEST_POPUP.
			switch ( tutAction.tutorialState) {
			case LobbyTutorialState.INTRO_QUEST:
				LobbyTutorialAction actionNext = View.GetLobbyTutorialAction ( LobbyTutorialState.INTRO_QUEST_1 );
				if ( actionNext != null ) {
					ShowLobbyTutorial ( View.GetLobbyTutorialAction ( LobbyTutorialState.INTRO_QUEST_1 ) );
				}
				else {
					ShowLobbyTutorial ( View.GetLobbyTutorialAction ( LobbyTutorialState.CLOSE_QUEST_POPUP ) );
				}
				break;
			case LobbyTutorialState.INTRO_QUEST_1:
				ShowLobbyTutorial ( View.GetLobbyTutorialAction ( LobbyTutorialState.CLOSE_QUEST_POPUP ) );
				break;
			case LobbyTutorialState.CLOSE_QUEST_POPUP:
				// Finishing the close step marks the intro as seen, so LobbyTutorial does not show
				// INTRO_QUEST again.
				MonoSingleton<ConfigService>.Instance.SetPlayerPref ( ConfigNames.TUTORIAL_QUEST_INTRO_TOOLTIP, true );
				break;
			default:
				break;
			}
		}

		public override void QueueShow()
		{
			// The popup is queued only when MissionService reports a quest to claim.
			if(Singleton<MissionService>.Instance.HasQuestsToClaim())
				base.QueueShow();
		}
	}
}
