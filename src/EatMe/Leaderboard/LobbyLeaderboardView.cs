/*
 * Drives the lobby leaderboard screen. It relays clicks from child panels as its own events and
 * switches which child panels are visible for each leaderboard type and view type. Each public
 * Update method calls UpdateGeneralView first, which hides the loading panel and sets up the top
 * bar, left panel, tab buttons, content panels and add-friend button. The method then hands its
 * data to one panel. The battle events pass straight through to the tournament fish panel.
 * Localized strings are read once in Awake and cached for the ends-in label.
 */
using EatMe.Config;
using EatMe.FishCollection;
using EatMe.GameData;
using EatMe.Leaderboard;
using EatMe.Lobby;
using EatMe.Profile;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Tournament;
using EatMe.Trophy;
using EatMe.UI;
using BranoVex.Util;
using Calleza.Packets;
using SmartLocalization;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Leaderboard
{

	public class LobbyLeaderboardView : MonoBehaviour, ILobbyLeaderboardView
	{
		#region Events Implementation

		public event Action OnGlobalClickedEvent;
		public event Action OnFriendClickedEvent;
		public event Action OnWeeklyClickedEvent;
		public event Action OnDailyClickedEvent;
		public event Action OnTogglePrizeViewClickedEvent;
		public event Action OnAddMoreFriendsClickedEvent;
		public event Action<long> OnRequestOpenProfileEvent;
		public event Action OnJoinTouramentClickedEvent;
		/// <summary>
		/// Handlers attach directly to the fish panel's event, not to a field here, so
		/// tournamentFishPanelView must be assigned before anyone subscribes.
		/// </summary>
		public event Action<sbyte> OnBattleClickedEvent
		{
			add{tournamentFishPanelView.OnRequestBattleEvent += value;} remove{tournamentFishPanelView.OnRequestBattleEvent -= value;}
		}
		public event Action<sbyte> OnBattleNowClickedEvent
		{
			add{tournamentFishPanelView.OnRequestBattleNowEvent += value;} remove{tournamentFishPanelView.OnRequestBattleNowEvent -= value;}
		}
		public event Action ClansButtonClicked;
		public event Action IndividualsButtonClicked;
		#endregion

		#region UI Reference
		public LobbyLeaderboardRankPanelView rankPanel;
		public LobbyLeaderboardRewardPanelView rewardPanel;
		public LobbyLeaderboardFriendsInactivePanelView friendsInactivePanel;
		public LobbyLeaderboardFriendsLockedPanelView friendLockedPanel;
		public LobbyLeaderboardButtonPanelView buttonPanelView;
		public TournamentJoinPanelView tournamentJoinPanelView;
		public TournamentTopbarView tournamentTopbarView;
		public TournamentsFishPanelView tournamentFishPanelView;
		public GameObject LoadingPanel;
		public LobbyLeaderboardRulePanel rulePanel;
		public ToggleButton switchPrizeBtn;
		public AnimatedClockView lBoardclockView;
		public AnimatedClockView tournamentClockView;
		public Text endsInText;
		public Text TournyEndsInText;
		public Button addFriendBtn;
		public Text addFriendText;
        public RectTransform topBar;

		/// <summary>
		/// This is filled once in Awake and used by SetScrollRectEnable to switch scrolling for
		/// every child scroll rect at once.
		/// </summary>
		private List<ScrollRect> scollRectList;
		#endregion

		private string weeklyEndsIn;
		private string dailyEndsin;

		private void Awake()
		{
			// Child panel events are hooked up here, so clicks made before this view wakes are not
			// relayed.
			RegisterEvent();
			Localization();
			// The true argument includes inactive children, so scroll rects inside panels that are
			// hidden at wake time are also captured.
			scollRectList = GetComponentsInChildren<ScrollRect>(true).ToList();
		}
		
		private void RegisterEvent()
		{
			buttonPanelView.OnGlobalClickedEvent += OnGlobalClicked;
			buttonPanelView.OnFriendClickedEvent += OnFriendClicked;
			buttonPanelView.OnWeeklyClickedEvent += OnWeeklyClicked;
			buttonPanelView.OnDailyClickedEvent += OnDailyClicked;
			switchPrizeBtn.OnClickedEvent += OnSwitchPrizeClicked;
			addFriendBtn.onClick.AddListener(OnAddMoreFriendsClicked);

			friendLockedPanel.OnAddFriendClickedEvent += OnAddMoreFriendsClicked;

			rankPanel.OnRequestProfilePopupEvent += OnRequestProfilePopup;
			rankPanel.ClansButtonClicked += OnClansButtonClicked;
			rankPanel.IndividualsButtonClicked += OnIndividualsButtonClicked;

			tournamentJoinPanelView.OnRequestJoinTournamentEvent += OnJoinTournamentClicked;
			tournamentFishPanelView.OnRequestNextTicketTooltip += OnRequestNextTicketTooltip;
		}

		private void Localization()
		{
			addFriendText.text = LanguageManager.Instance.GetTextValue("Leaderboard_FriendLocked_AddMoreFriend");
			// The weekly and daily strings are cached rather than applied, because endsInText
			// shows one or the other depending on the type chosen later in UpdateEndsInText.
			weeklyEndsIn =  LanguageManager.Instance.GetTextValue("LeaderBoardEndsIn_Weekly");
			dailyEndsin = LanguageManager.Instance.GetTextValue("LeaderBoardEndsIn_Daily");
			TournyEndsInText.text = LanguageManager.Instance.GetTextValue("LeaderBoardEndsIn_Tournament");
		}

		private void OnJoinTournamentClicked()
		{
			if (OnJoinTouramentClickedEvent != null) {
				OnJoinTouramentClickedEvent ();
			}
		}

		private void OnGlobalClicked()
		{
			if (OnGlobalClickedEvent != null) {
				OnGlobalClickedEvent ();
			}
		}

		private void OnFriendClicked()
		{
			if (OnFriendClickedEvent != null) {
				OnFriendClickedEvent ();
			}
		}

		private void OnWeeklyClicked()
		{
			if (OnWeeklyClickedEvent != null) {
				OnWeeklyClickedEvent ();
			}
		}
		private void OnDailyClicked()
		{
			if (OnDailyClickedEvent != null) {
				OnDailyClickedEvent ();
			}
		}

		private void OnSwitchPrizeClicked()
		{
			if (OnTogglePrizeViewClickedEvent != null) {
				OnTogglePrizeViewClickedEvent ();
			}
		}

		private void OnAddMoreFriendsClicked()
		{
			if (OnAddMoreFriendsClickedEvent != null) {
				OnAddMoreFriendsClickedEvent ();
			}
		}

		/// <summary>
		/// Fired by the fish panel, but the tooltip is shown on the top bar.
		/// </summary>
		private void OnRequestNextTicketTooltip()
		{
			this.tournamentTopbarView.ShowTicketTooltip ();
		}

		/// <summary>
		/// Exactly one content panel is active for each view type. The prize toggle shows as on
		/// only in the REWARD view.
		/// </summary>
		private void UpdatePanelView(LobbyLeaderboardViewType type)
		{
			
			rankPanel.SetActive (type == LobbyLeaderboardViewType.RANK);
			rewardPanel.SetActive (type == LobbyLeaderboardViewType.REWARD);
			switchPrizeBtn.SetToggleActive (type == LobbyLeaderboardViewType.REWARD);
			friendsInactivePanel.SetActive (type == LobbyLeaderboardViewType.FRIENDS_INACTIVE);
			friendLockedPanel.SetActive (type == LobbyLeaderboardViewType.FRIENDS_LOCKED);
			tournamentJoinPanelView.SetActive (type == LobbyLeaderboardViewType.JOIN_TOURAMENT);
		}

		private void MoveButtonsTap(ClientLeaderboardType type)
		{
			buttonPanelView.MoveButtonsTap (type);
		}

		protected void OnRequestProfilePopup(long playerId)
		{
			Singleton<ProfileService>.Instance.RequestProfilePopupInfo(playerId, true);
		}

		protected void OnClansButtonClicked(){
			if(this.ClansButtonClicked != null){
				this.ClansButtonClicked ();
			}
		}

		protected void OnIndividualsButtonClicked(){
			if(this.IndividualsButtonClicked != null){
				this.IndividualsButtonClicked ();
			}
		}

		/// <summary>
		/// The shared layout step for every Update call. It also clears the loading panel that
		/// LoadingLeaderboard turned on.
		/// </summary>
		private void UpdateGeneralView(ClientLeaderboardType leaderboardType, LobbyLeaderboardViewType viewType)
		{
			LoadingPanel.SetActive(false);
			UpdateTouramentTopbarVisible (leaderboardType);
			UpdateLeftPanelView (leaderboardType, viewType);
			MoveButtonsTap (leaderboardType);
			UpdatePanelView (viewType);
			// The add-friend button shows only for the FRIENDS type in the FRIENDS_LOCKED view.
			// FRIENDS_INACTIVE keeps it hidden.
			UpdateAddFriendButtonVisible (leaderboardType == ClientLeaderboardType.FRIENDS && viewType == LobbyLeaderboardViewType.FRIENDS_LOCKED);
		}

		private void UpdateClockVisible(bool flag)
		{
			tournamentClockView.SetActive (flag);
		}

		private void UpdateAddFriendButtonVisible(bool flag)
		{
			addFriendBtn.gameObject.SetActive (flag);
		}

		private void UpdateTouramentTopbarVisible(ClientLeaderboardType type){
			tournamentTopbarView.gameObject.SetActive (type == ClientLeaderboardType.TOURAMENT);
			// The prize toggle is visible for the tournament, daily and weekly types, and hidden
			// for TOTAL and FRIENDS.
			switchPrizeBtn.gameObject.SetActive (type == ClientLeaderboardType.TOURAMENT || type == ClientLeaderboardType.DAILY || type == ClientLeaderboardType.WEEKLY);
		}

		private void UpdateLeftPanelView(ClientLeaderboardType type, LobbyLeaderboardViewType viewType){
			
			// The tab buttons are hidden in the tournament. There, the fish panel and tournament
			// clock take their place, but only once the player is past the join view.
			buttonPanelView.SetActive (type != ClientLeaderboardType.TOURAMENT);

			// The rule panel depends only on the view type, so it shows for any leaderboard type
			// in the join view.
			rulePanel.SetActive(viewType == LobbyLeaderboardViewType.JOIN_TOURAMENT);
			tournamentFishPanelView.SetActive (type == ClientLeaderboardType.TOURAMENT && viewType != LobbyLeaderboardViewType.JOIN_TOURAMENT);
			tournamentClockView.SetActive (type == ClientLeaderboardType.TOURAMENT && viewType != LobbyLeaderboardViewType.JOIN_TOURAMENT);

			UpdateEndsInText (type, viewType);
		}
		#region REQUEST_BY_SERVICE_API

		/// <summary>
		/// This always switches to the RANK view before giving the rows, categories and trophy icon
		/// to the rank panel.
		/// </summary>
		public void UpdateLeaderboards(ClientLeaderboardType type, ITrophyLeadboardPlayerData[] leaderboardRankItems)
		{
			UnityEngine.Debug.LogFormat("[Leaderboard] Update Leaderboards (Type: {0}).", type);

			UpdateGeneralView (type, LobbyLeaderboardViewType.RANK);
			rankPanel.SetRankItems (leaderboardRankItems);
			rankPanel.SetCategories (type);
			rankPanel.SetTrophyIcon (type);
		}

		public void UpdateRewardPrize(ClientLeaderboardType type, LeaderboardRewardInfo[] rewardItems)
		{
			
			UpdateGeneralView (type, LobbyLeaderboardViewType.REWARD);
			rewardPanel.UpdateRewardItems (type, rewardItems);
		}

		/// <summary>
		/// friendCount and requestFriends go straight to the locked panel. This view also decides
		/// that the add-friend button shows.
		/// </summary>
		public void UpdateFriendsNotEnoughView(int friendCount, int requestFriends, FishBowlTemplate[] rewards)
		{
			UpdateGeneralView (ClientLeaderboardType.FRIENDS, LobbyLeaderboardViewType.FRIENDS_LOCKED);
			friendLockedPanel.UpdateLockedView (friendCount, requestFriends, rewards);
		}

		public void UpdateFriendsInactiveView(LobbyLeaderboardFriendsItem[] friendItems)
		{
			
			UpdateGeneralView (ClientLeaderboardType.FRIENDS, LobbyLeaderboardViewType.FRIENDS_INACTIVE);
			friendsInactivePanel.UpdateFriendsItems (friendItems);
		}

		/// <summary>
		/// One countdown value feeds both clocks. Each clock's visibility is set elsewhere, so the
		/// hidden one still receives the value.
		/// </summary>
		public void UpdateResetTimeLeftCounter(int timeLeftInSec)
		{
			tournamentClockView.UpdateClockTimer (timeLeftInSec);
			lBoardclockView.UpdateClockTimer (timeLeftInSec);

		}

		/// <summary>
		/// The interactable flag on the prize toggle controls whether the reward view can be
		/// reached.
		/// </summary>
		public void SetLeaderboardHasRewards(bool interactable)
		{
			switchPrizeBtn.interactable = interactable;
		}

		/// <summary>
		/// This affects only the tournament clock. The leaderboard clock is shown or hidden in
		/// UpdateEndsInText.
		/// </summary>
		public void SetResetTimerVisible (bool visible) {
			UpdateClockVisible (visible);
		}

		public void UpdateJoinTouramentView(int timeRemainInSec, FishBowlTemplate[] rewards)
		{
			UpdateGeneralView (ClientLeaderboardType.TOURAMENT, LobbyLeaderboardViewType.JOIN_TOURAMENT);
			tournamentJoinPanelView.UpdateJoinPanelView (timeRemainInSec, rewards);
		}
			
		public void ShowJoinAgainTooltip(){
			this.tournamentJoinPanelView.ShowRegisterAgainTooltip ();
		}

		public void UpdateTouramentTopbar(int trophy, int ticket, int ticketMax, double sec){
			this.tournamentTopbarView.UpdateTournamentTopbar (trophy, ticket, ticketMax, sec);
		}

		public void UpdateTouramentFishPanelView(TournamentTier tierType, int star, sbyte selectedFishId, FishSet[] fishSets)
		{
			this.tournamentFishPanelView.UpdateFishPanelView (tierType, star, selectedFishId, fishSets);
		}

		public void ShowTicketTooltip()
		{
			this.tournamentFishPanelView.ShowTicketTooltip ();
		}

		public void SetScrollRectEnable(bool flag)
		{
			scollRectList.ForEach (scroll => scroll.enabled = flag);
		}

		public void LoadingLeaderboard()
		{
			LoadingPanel.SetActive (true);
		}
		#endregion

		private void UpdateEndsInText(ClientLeaderboardType type, LobbyLeaderboardViewType viewType)
		{   
			// The leaderboard clock is shown only for the weekly and daily types.
			lBoardclockView.SetActive(type == ClientLeaderboardType.WEEKLY || type == ClientLeaderboardType.DAILY);
			endsInText.gameObject.SetActive(type == ClientLeaderboardType.WEEKLY || type == ClientLeaderboardType.DAILY || type == ClientLeaderboardType.TOURAMENT);

			// For WEEKLY and DAILY, the cached text is applied. The TOURAMENT case turns the label
			// off again after the line above turned it on, so the label ends up hidden there. For
			// TOTAL, the label was already turned off above.
			switch(type)
			{
				case ClientLeaderboardType.TOTAL:break;
				case ClientLeaderboardType.WEEKLY:endsInText.text =  weeklyEndsIn;break;
				case ClientLeaderboardType.DAILY:endsInText.text =   dailyEndsin;break;
				case ClientLeaderboardType.TOURAMENT: endsInText.gameObject.SetActive(false); break;
			}
		}

		public void ShowLobby(bool flag)
		{
			// The tooltip is considered only when the config flag is off and the player holds more
			// than one ticket. It then also needs a fish set still on cooldown, the bottom bar on
			// its tournament tab, and a request to show the lobby.
			if (!MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TOURNAMENT_TICKET_TOOLTIP) && GameDataContainer.PlayerData.TicketCount > 1) {
				if (Singleton<FishCollectionService>.Instance.GetAllFishSets().Any (fish => fish.CoolDownRemainTimeInSec > 0) && MonoSingleton<ControllerLobbyBottomBar>.Instance.CurrentState () == LobbyBottomButtonState.Tournament && flag) {
					ShowTicketTooltip ();
				}
			}

			// The fish panel is told in every case, whether or not the tooltip was shown.
			tournamentFishPanelView.ShowLobby (flag);
		}
	}
}
