/*
 * Runs the battle lobby page. It connects the view's button events to the game services, and it
 * updates the view when quests, the fish collection, collection events or the Facebook state
 * change. Awake starts a coroutine that calls LobbyTutorialUpdate every frame. When the lobby is
 * idle and no step is in progress, that method picks one tutorial step by priority.
 * ShowLobbyTutorial then waits out any loading, game over or quest-complete screen before showing
 * the step. OnTutorialActionDone records the step and frees the slot on the next frame.
 * ShowPage(true) starts a repeating task that refreshes the fish collection view while the page is
 * shown.
 */
using System;
using System.Collections;
using EatMe.Collection.Event;
using EatMe.Config;
using EatMe.DailyReward;
using EatMe.FishBowl;
using EatMe.FishCollection;
using EatMe.GameOver;
using EatMe.GameState;
using EatMe.Mission;
using EatMe.Popup;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Tapjoy;
using EatMe.Tutorial;
using EatMe.UI;
using EatMe.UI.Lobby_2_0;
using Facebook.Unity;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Auth;
using BranoVex.RateUs;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class LobbyStartPlayPageController : LobbyPage, ILobbyPageController
{
	protected LobbyStartPlayPageView view;

	/// <summary>
	/// Both controllers are created the first time a step of their kind is shown, and they are
	/// reused for later steps. The back button and the game over handler also check frontActions.
	/// </summary>
	protected LobbyTutorialActionController frontActions;
	protected LobbyTutorialActionController calloutAction;

	/// <summary>
	/// Holds the step now in progress. While it is non-null, LobbyTutorialUpdate picks no new step.
	/// It is cleared one frame after the step completes, or when a game over view interrupts a
	/// front action.
	/// </summary>
	protected LobbyTutorialAction tutorialAction;

	/// <summary>
	/// Set only by ShowPage. It gates tutorials, the back button, the deferred reward popup and the
	/// value returned by the repeating fish collection check.
	/// </summary>
	protected bool IsPageShowing;

	/// <summary>
	/// Each flag is set by the first matching service callback, and nothing in this class resets
	/// it. IsReadyForLobbyTutorial needs both flags before any tutorial can start.
	/// </summary>
	protected bool IsQuestInited;
	protected bool IsFishCollectionInited;

	protected FishSet selectedFishSet;

	public event Action OnPlayButtonClickedEvent;
	public event Action OnFishButtonClickedEvent;

	/// <summary>
	/// Handle of the repeating refresh task. It is cancelled before a new one is started, so
	/// showing the page repeatedly does not stack tasks.
	/// </summary>
	private Task checkUpdate;
	/// <summary>
	/// The collection event currently shown. Its timer and score events stay bound to the view only
	/// while it is held here.
	/// </summary>
	private SM_EVENT_INFO collectionEventPacket;
	/// <summary>
	/// A reward received while the page is hidden waits here until ShowPage(true) shows it.
	/// </summary>
	private SM_EVENT_END eventRewardPacket;

	#region ILobbyPageController properties

	public Transform ViewTransform { get { return transform; } }

	public PageType pageType { get { return PageType.BATTLE; } }

	#endregion


	protected bool IsReadyForLobbyTutorial {
		get {
			return IsQuestInited
				&& IsFishCollectionInited
				&& Singleton<FishBowlService>.Instance.IsAllFishBowlSlotsInited;
		}
	}

	protected override void Awake()
	{
		base.Awake();

		view = GetComponent<LobbyStartPlayPageView>();
		view.OnPlayButtonClickedEvent += OnPlayButtonClicked;
		view.OnClickedConnectToFb += LoginService.Instance.ConnectToFacebook;
		view.OnFishButtonClickedEvent += OnFishButtonClicked;
		view.OnQuestClickedEvent += OnQuestButtonClicked;
		view.OnSaleClickedEvent += OnSaleButtonClicked;
		view.OnDailyRewardClickedEvent += OnDailyRewardClicked;
		view.OnGetFreeShellEvent += OnGetFreeShellsClicked;
		view.OnRequestBuySkinEvent += OnRequestBuySkin;
		view.OnRequestEquipSkinEvent += OnRequestEquipSkin;
		view.OnRequestCollectionInfoPopupEvent += OnRequestCollectionInfoPopup;

		// The hint's first state comes from config. OnFishButtonClicked hides it and writes false
		// to the same key, so it does not come back on later launches.
		view.SetTapToSwichFishVisible(ConfigService.Instance.GetConfigBool(ConfigNames.TAP_TO_SWITCH_FISH));

		Singleton<MissionService>.Instance.OnQuestStatesUpdated += OnQuestStatesUpdated;
		Singleton<MissionService>.Instance.OnDailyTaskUpdated += OnDailyTaskUpdated;
		Singleton<FishCollectionService>.Instance.OnReceivedFishCollectionEvent += OnReceivedFishCollection;
		LoginService.Instance.OnFacebookConnectUpdate += OnFacebookConnectUpdate;

		PopupController<FishBowlRewardPopupController>.Instance.OnFishBowlRewardPopupCloseEvent += OnFishCollectionUpdated;
		Singleton<GameOverController>.Instance.OnShowGameOverEvent += OnShowGameOverView;

		Singleton<DailyRewardService>.Instance.DailyRewardGiftBoxAnimation += (bool play) => {
			view.GiftBoxAnimation (play);
		};

		Singleton<CollectionEventService>.Instance.OnReceivedEventInfoEvent += OnReceivedCollectionEventInfo;
		Singleton<CollectionEventService>.Instance.OnReceivedEventRewardEvent += OnReceivedEventRewardEvent;
		ServiceBackButton.Instance.OnAndroidBackButtonClickedEvent += OnAndroidBackButtonClicked;

		// The coroutine starts polling from the next frame. Until quests, the fish collection and
		// the fish bowl slots report ready, it only checks conditions.
		StartCoroutine (TutorialLoop());
		OnReadyToProgress ();
	}

	private void OnRequestCollectionInfoPopup ()
	{
		if (collectionEventPacket != null) {
			PopupController<CollectionEventInfoPopupController>.Instance.Show (collectionEventPacket);
		}
	}

	/// <summary>
	/// The score argument is not read. The whole event is redrawn from the held packet instead.
	/// </summary>
	private void UpdateCollectionEventScore(int score) {
		if (collectionEventPacket != null) {
			view.SetCollectionEvent (collectionEventPacket);
		}
	}

	private void OnReceivedCollectionEventInfo(SM_EVENT_INFO packet)
	{
		// The old packet is unbound before it is replaced, so a stale event can no longer push its
		// timer or score into the view.
		if (collectionEventPacket != null) {
			collectionEventPacket.OnEventTimerUpdated -= view.UpdateCollectionEventTimer;
			collectionEventPacket.OnEventScoreUpdated -= UpdateCollectionEventScore;
		}

		collectionEventPacket = packet;
		collectionEventPacket.OnEventTimerUpdated += view.UpdateCollectionEventTimer;
		collectionEventPacket.OnEventScoreUpdated += UpdateCollectionEventScore;
		view.SetCollectionEvent (packet);
	}

	private void OnReceivedEventRewardEvent(SM_EVENT_END packet)
	{
		// The view is unbound and cleared only when an event was held. The reward packet is stored
		// either way.
		if (collectionEventPacket != null) {
			collectionEventPacket.OnEventTimerUpdated -= view.UpdateCollectionEventTimer;
			collectionEventPacket.OnEventScoreUpdated -= UpdateCollectionEventScore;

			collectionEventPacket = null;
			view.SetCollectionEvent (null);
		}

		eventRewardPacket = packet;
		ShowCollectionEventRewardPopup ();
	}

	private void ShowCollectionEventRewardPopup()
	{
		// If the page is hidden, the packet is kept for the next ShowPage(true). A reward type of
		// zero skips the popup, but the packet is still consumed, so it is never shown later.
		if (eventRewardPacket != null && IsPageShowing) {
			if (eventRewardPacket.reward.rewardType != (sbyte)0) {
				PopupController<CollectionEventRewardPopupController>.Instance.Show (eventRewardPacket);
			}

			eventRewardPacket = null;
		}
	}

	/// <summary>
	/// Buying and equipping make the same SelectSkin call. ChangeFish must have run first so that
	/// selectedFishSet is set.
	/// </summary>
	private void OnRequestBuySkin(sbyte skinId)
	{
		Singleton<FishCollectionService>.Instance.SelectSkin (selectedFishSet.FishId, skinId);
	}

	private void OnRequestEquipSkin(sbyte skinId) {
		Singleton<FishCollectionService>.Instance.SelectSkin (selectedFishSet.FishId, skinId);
	}

	private void OnAndroidBackButtonClicked()
	{
		// The back button does nothing unless the lobby page is in front and no game over view is
		// open. While a front tutorial locks input, a visible generic popup is closed instead of
		// asking to exit.
		if (Singleton<GameStateService>.Instance.CurrentState == GameState.LOBBY && IsPageShowing && !Singleton<GameOverController>.Instance.IsShowing) {
			if (frontActions != null && frontActions.isLockedInput) {
				if (PopupManager.Instance.HasAnyPopupShowing && PopupController<GenericPopupController>.Instance.isVisible) {
					PopupController<GenericPopupController>.Instance.Hide();
				} else {
					ServiceBackButton.Instance.OnRequestExit();
				}
			} else {
				ServiceBackButton.Instance.OnRequestExit();
			}
		}
	}

	private IEnumerator TutorialLoop()
	{
		while (true) {
			LobbyTutorialUpdate ();
			yield return null;
		}
	}

	private bool IsLobbyTutorialAvailable()
	{
		// All of these conditions must hold. If any popup is showing or queued, or the loading
		// screen is up, tutorials are held back on every frame until they clear.
		return Singleton<GameStateService>.Instance.CurrentState == GameState.LOBBY // At lobby
			&& IsPageShowing // Playpage in focus
			&& Singleton<LobbyController>.Instance.IsLobbyShowing // Overall lobby in focus
			&& IsReadyForLobbyTutorial // Additional service loaded
			&& !PopupManager.Instance.HasAnyPopupShowing 			// No popup showing
			&& !PopupManager.Instance.HasQueuedPopupToShow			// No popup queued to show
			&& !Singleton<LoadingController>.Instance.isLoading;	// Not loading screen
	}

	private void LobbyTutorialUpdate()
	{
		// Ongoing existing tutorial is in process
		// Need to wait until shown
		if (!IsLobbyTutorialAvailable () || tutorialAction != null)
			return;

		// Check to see what tutorial is needed to show

		// Need player name
		if (!ConfigService.Instance.GetConfigBool (ConfigNames.SETUP_PLAYER_NAME)) {
			// No tutorialAction is set here. The chain is checked again on later frames until
			// SETUP_PLAYER_NAME becomes true.
			PopupController<SetupNameTutorialPopupController>.Instance.Show ();
		}
		// Attempted login social yet?
		else if (!ConfigService.Instance.GetConfigBool (ConfigNames.ATTEMPTED_LOGIN_SOCIAL) && Application.platform != RuntimePlatform.WebGLPlayer) {
			// The flag is written before the popup opens, so the social login prompt appears once
			// per install. WebGL skips it entirely.
			ConfigService.Instance.SetPlayerPref (ConfigNames.ATTEMPTED_LOGIN_SOCIAL, true);
			LoginService.Instance.ShowLoginSocialPopup ();
		}
		else if (Singleton<FishBowlService>.Instance.HasTutorialFishBowl && !ConfigService.Instance.GetConfigBool (ConfigNames.TUTORIAL_CLAIM_FISH_BOWL)) {
			tutorialAction = view.GetLobbyTutorialAction (LobbyTutorialState.TAP_FISH_BOWL_SLOT);
		}
		// After that, if player hasn't play any game yet
		else if (!ConfigService.Instance.GetConfigBool (ConfigNames.TUTORIAL_LOBBY_WELCOME_TOOLTIP)) {
			tutorialAction = view.GetLobbyTutorialAction (LobbyTutorialState.LOBBY_WELCOME);
		}
		// Other player also to press battle button, after reading "lobby welcome"
		else if (!ConfigService.Instance.GetConfigBool (ConfigNames.TUTORIAL_LETS_BATTLE_CALLOUT)) {
			tutorialAction = view.GetLobbyTutorialAction (LobbyTutorialState.START_BATTLE);
		}
		// Show tap on feeding button
		else if (Singleton<TutorialStateService>.Instance.IsFeedingTutorialNeeded) {
			tutorialAction = view.GetLobbyTutorialAction (LobbyTutorialState.TAP_FISH_COLLECTION);
		}
		// Show tap on quest
		else if (Singleton<MissionService>.Instance.IsLobbyQuestTutorialNeeded ()) {
			tutorialAction = view.GetLobbyTutorialAction (LobbyTutorialState.TAP_QUEST_TO_LEARN);
		} else if (Singleton<TutorialStateService>.Instance.IsChangeFishTutorialNeeded) {
			tutorialAction = view.GetLobbyTutorialAction (LobbyTutorialState.TAP_TO_CHANGE_FISH);
		}

		// The step is shown only when the chain selected one and the view returned an action for
		// it.
		if (tutorialAction != null) {
			ShowLobbyTutorial ();
		}
	}

	private void ShowLobbyTutorial()
	{
		// The callback is declared before it is assigned so that the delegate can remove itself.
		// Each wait therefore fires once and then retries the whole method.
		Action callback = null;

		// Wait for loading to finish
		if (Singleton<LoadingController>.Instance.isLoading) {
			callback = delegate {
				Singleton<LoadingController>.Instance.OnLoadingFinishedEvent -= callback;
				ShowLobbyTutorial();
			};
			Singleton<LoadingController>.Instance.OnLoadingFinishedEvent += callback;
		}
		// Wait for game over view to close
		else if (Singleton<GameOverController>.Instance.IsShowing) {
			callback = delegate {
				Singleton<GameOverController>.Instance.OnClosedGameOverEvent -= callback;
				ShowLobbyTutorial();
			};
			Singleton<GameOverController>.Instance.OnClosedGameOverEvent += callback;
		}
		// Wait for quest complete popup to close
		else if (PopupController<QuestCompletePopupController>.Instance.isVisible) {
			callback = delegate {
				PopupController<QuestCompletePopupController>.Instance.OnQuestCompletePopupClosed -= callback;
				ShowLobbyTutorial();
			};
			PopupController<QuestCompletePopupController>.Instance.OnQuestCompletePopupClosed += callback;
		}
		else if (tutorialAction != null) {
			if (tutorialAction.actionType == LobbyTutorialActionType.TOOLTIP) {
				ShowTooltip ();
			} else if (tutorialAction.actionType == LobbyTutorialActionType.CALLOUT) {
				// The overload returns the controller it used, so the field keeps it for reuse and
				// for the checks made by other handlers.
				calloutAction = ShowLobbyTutorial (calloutAction);
			} else {
				frontActions = ShowLobbyTutorial (frontActions);
			}
		}
	}

	private LobbyTutorialActionController ShowLobbyTutorial(LobbyTutorialActionController tutorial)
	{
		// A new controller subscribes to OnActionDoneEvent only once. Later steps reuse it and
		// call Show with the current action.
		if (tutorial == null) {
			tutorial = new LobbyTutorialActionController (tutorialAction);
			tutorial.OnActionDoneEvent += OnTutorialActionDone;
		}

		tutorial.Show (tutorialAction, GameDataContainer.PlayerData.Name);
		return tutorial;
	}

	private void ShowTooltip()
	{
		Action callback = null;
		// The handler removes itself, so one tooltip completion produces exactly one
		// OnTutorialActionDone.
		callback = delegate {
			TooltipService.Instance.OnActionDoneEvent -= callback;
			OnTutorialActionDone();
		};
		TooltipService.Instance.OnActionDoneEvent += callback;
		TooltipService.Instance.ShowTooltip (tutorialAction, null);
	}

	private void OnTutorialActionDone()
	{
		if (tutorialAction != null) {
			// Only these two states write their completion flag here. Other steps stop being
			// selected only when the conditions checked in LobbyTutorialUpdate change.
			switch (tutorialAction.tutorialState) {
			case LobbyTutorialState.LOBBY_WELCOME:
				ConfigService.Instance.SetPlayerPref (ConfigNames.TUTORIAL_LOBBY_WELCOME_TOOLTIP, true);
				break;
			case LobbyTutorialState.START_BATTLE:
				ConfigService.Instance.SetPlayerPref (ConfigNames.TUTORIAL_LETS_BATTLE_CALLOUT, true);
				break;
			}

			// tutorialAction stays set until the next frame, so LobbyTutorialUpdate cannot start
			// another step in the same frame this one finished.
			UnityTaskManager.Instance.StartWaitForNextFrame(delegate{tutorialAction = null;});
		}
		else
			Debug.LogError ("OnTutorialActionDone but tutorialAction is NULL for some reason");
	}

	private void OnGetFreeShellsClicked(){
		PopupManager.Instance.Open<GetFreeShellPopupController>();
		PopupController<GetFreeShellPopupController>.Instance.Show();
	}

	private void OnFishButtonClicked()
	{
		if (OnFishButtonClickedEvent != null) {
			OnFishButtonClickedEvent ();
		}

		view.SetTapToSwichFishVisible(false);
		ConfigService.Instance.SetPlayerPref(ConfigNames.TAP_TO_SWITCH_FISH, false);
	}

	private void OnPlayButtonClicked()
	{
		if (OnPlayButtonClickedEvent != null) {
			OnPlayButtonClickedEvent ();
		}
	}

	private void OnReceivedFishCollection()
	{
		IsFishCollectionInited = true;
	}

	private void OnFishCollectionUpdated()
	{
		OnReadyToProgress ();
	}

	private void OnReadyToProgress()
	{
		view.OnReadyToProgress ();
	}

	private void OnFacebookConnectUpdate(bool isFBConnected)
	{
		// The button gets true when the player is connected or has already received the connect
		// bonus.
		view.UpdateFacebookButton (isFBConnected || GameDataContainer.PlayerData.ReceivedFbConnectBonus);
	}

	private void OnDailyTaskUpdated()
	{
	}

	private void OnQuestStatesUpdated()
	{
		// The arguments are: no quests at all, any new quests, and any quests ready to claim. The
		// first update also marks quests as ready for tutorials.
		view.UpdateQuestButton (Singleton<MissionService>.Instance.GetQuestsCount() == 0, Singleton<MissionService>.Instance.HasNewQuests(), Singleton<MissionService>.Instance.HasQuestsToClaim());
		IsQuestInited = true;
	}

	private void OnQuestButtonClicked()
	{
		Singleton<MissionService>.Instance.ShowQuestPopup ();
	}

	private void OnSaleButtonClicked()
	{
		Singleton<TapjoyService>.Instance.ShowStarterPack ();
	}

	private void OnDailyRewardClicked()
	{
		Singleton<DailyRewardService>.Instance.TryQueueToPromptPopup ();
	}

	/// <summary>
	/// The same set is passed back to ChangeFish, so the view redraws whenever the selected fish
	/// set changes.
	/// </summary>
	private void OnFishSetUpdated()
	{
		ChangeFish (selectedFishSet);
	}

	private void OnShowGameOverView()
	{
		// Only a showing front action is reset. Tooltips and callouts continue, and clearing
		// tutorialAction lets the loop pick a step again after the game over view.
		if (frontActions != null && frontActions.IsShowing) {
			frontActions.Reset ();
			tutorialAction = null;
		}
	}

	#region ILobbyPage functions

	public override void ShowPage(bool flag)
	{
		base.ShowPage(flag);

		IsPageShowing = flag;

		view.ShowPage(flag);

		if (flag) {
			// Showing the page queues the quest popup, tries the rate-us prompt, shows any
			// deferred collection reward and restarts the refresh task.
			PopupController<QuestPopupController>.Instance.QueueShow ();
			Singleton<ServiceRateUs>.Instance.TryShowRateUs ();
			ShowCollectionEventRewardPopup ();
			if (checkUpdate != null) {
				checkUpdate.Cancel ();
			}
			// The task runs CheckForFishCollectionUpdate repeatedly with an interval of 1000.
			checkUpdate = UnityTaskManager.Instance.AddRepetableTask(CheckForFishCollectionUpdate, 1000);
		}
	}

	#endregion

	public void ChangeFish(FishSet fishSet)
	{
		// The previous set is unsubscribed first. Passing the same set again therefore leaves one
		// subscription, not two. fishSet must not be null, because the next lines subscribe to it.
		if (selectedFishSet != null) {
			selectedFishSet.OnUpdated -= OnFishSetUpdated;
		}

		selectedFishSet = fishSet;
		selectedFishSet.OnUpdated += OnFishSetUpdated;

		view.SetFish(fishSet);
	}

	public void ChangeFishSkin(sbyte FishId, sbyte skinId){
		view.SetFishSkin (FishId, skinId);
	}

	public void SetDoubleCoinDayState(bool isOn)
	{
		view.SetDoubleCoinDayState (isOn);
	}

	public void UpdateUnlockStatusForButton(int gamePlayed)
	{
		view.UpdateUnlockStatusForButton (gamePlayed);
	}

	/// <summary>
	/// Each run refreshes the view and returns IsPageShowing. Once the page is hidden, the task
	/// gets false.
	/// </summary>
	private bool CheckForFishCollectionUpdate()
	{
		OnFishCollectionUpdated ();
		return IsPageShowing;
	}
}
