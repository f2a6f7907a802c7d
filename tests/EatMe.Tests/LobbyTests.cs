/*
 * Drives the lobby through the game's own controllers and views in xUnit facts that share one game
 * fixture: packets go out from the test server as JSON text or packet objects, and each fact
 * checks what the UI shows and which client packets the server received. The constructor runs
 * before every fact. The first time, it pushes the post-login packets and waits for the settings
 * and selected fish; every time, it waits until the fixture reports the lobby. Several facts put
 * the lobby back on BATTLE or close their popups before ending, because the next constructor only
 * waits for the lobby and resets nothing else.
 */
using System;
using System.Linq;
using BranoVex.InAppPurchase;
using BranoVex.Network;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Config;
using EatMe.FishCollection;
using EatMe.GameData;
using EatMe.GameMode;
using EatMe.GameState;
using EatMe.Scripts.GameData;
using EatMe.Popup;
using EatMe.Tutorial;
using EatMe.UI.Lobby_2_0;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static EatMe.Tests.GameFixture;

namespace EatMe.Tests
{
	/// <summary>
	/// The lobby jobs through the game's own classes, with the lobby built as the program builds it after the
	/// server's LOBBY state, against the game server stand-in on loopback.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class LobbyTests
	{
		/// <summary>
		/// Static because xUnit builds a new LobbyTests for each fact, so the post-login packets go
		/// out once per test run rather than once per fact.
		/// </summary>
		static bool loginDataSent;

		readonly GameFixture game;
		readonly GameServerStandIn server;

		public LobbyTests(GameFixture game)
		{
			this.game = game;
			server = game.Server;
			if (!loginDataSent)
			{
				SendWhatTheServerSendsAfterLogin();
				// Set only after the wait succeeds, so if the wait fails the next fact's
				// constructor sends the packets again.
				loginDataSent = true;
			}
			// Every fact starts from the lobby, including one that follows a fact that stopped and
			// restarted the server.
			EnsureInLobby();
		}

		/// <summary>
		/// What the real server sends after login and the lobby relies on: the game settings, the leaderboard
		/// rewards (the tournament board reads them) and the fish collection with the selected fish (the start page
		/// shows it, Play sends it).
		/// </summary>
		void SendWhatTheServerSendsAfterLogin()
		{
			bool settings = false;
			// Subscribed before anything is sent so the settings event cannot fire before the flag
			// is listening.
			LobbyService.Instance.OnReceivedGameSettingEvent += packet => settings = true;
			server.Send("{\"packet\":\"SM_LEADERBOARDS_REWARDS\",\"rewards\":[]}");
			server.Send("{\"packet\":\"SM_GAME_SETTINGS\",\"DefaultControlsJoystick\":true,\"DefaultMusicVol\":1,\"DefaultSoundVol\":1}");
			server.Send("{\"packet\":\"SM_FISH_COLLECTION\",\"lastPart\":true,\"fishes\":[{\"fishId\":0}]}");
			server.Send("{\"packet\":\"SM_SELECTED_FISH\",\"fishId\":0}");
			// Waits for both the settings event and a selected fish, since the start page and Play
			// rely on each.
			Assert.True(game.RunUntil(() => settings && FishCollectionService.Instance.GetSelectedFish() != null), "no game settings or fish");
		}

		void EnsureInLobby()
		{
			PlayerLoop.RunFrame();
			// The failure message carries the game state, loading flag and current page, to show
			// where the lobby got stuck.
			Assert.True(game.RunUntil(() => game.InLobby),
				"not in the lobby: " + game.State + " loading " + LoadingController.Instance.isLoading + " page " + LobbyController.Instance.currentPage);
		}

		static LobbyTopBarView TopBar
		{
			get { return LobbyTopBarController.Instance.GetComponent<LobbyTopBarView>(); }
		}

		static void BackButton()
		{
			// SendMessage calls OnBackButtonClicked on the components of that GameObject, taking
			// the same path the back button uses.
			ServiceBackButton.Instance.gameObject.SendMessage("OnBackButtonClicked");
		}

		[Fact]
		public void LobbyShowsTheStartPageAndThePlayersValuesFromTheServer()
		{
			Assert.True(LobbyController.Instance.IsLobbyShowing);
			Assert.True(game.RunUntil(() => LobbyController.Instance.currentPage == PageType.BATTLE), "start page not shown");

			// The player info carries chips 10 and premium 2, and the updates that follow carry
			// 1234 and 56; the wait passes only once the later values are on the top bar.
			server.Send("{\"packet\":\"SM_PLAYER_INFO\",\"playerId\":7,\"playerName\":\"Nemo\",\"chips\":10,\"premiumCurrency\":2,\"playerStats\":{}}");
			server.Send("{\"packet\":\"SM_CHIPS_UPDATED\",\"chips\":1234}");
			server.Send("{\"packet\":\"SM_PREMIUM_CURRENCY_UPDATED\",\"premiumCurrency\":56}");

			Assert.True(game.RunUntil(() => TopBar.coinText.text == "1234" && TopBar.diamondText.text == "56"), "currencies not shown");
			Assert.Equal("Nemo", TopBar.playerNameText.text);
		}

		[Fact]
		public void BottomBarButtonsChangeThePageAndALockedOneShowsItsTooltip()
		{
			var bar = ControllerLobbyBottomBar.Instance;
			// 100 games played unlock every bottom-bar page, so each click must move to its page.
			PlayerGameDataService.Instance.SetGamePlayedCount(100);
			var buttons = new[]
			{
				Tuple.Create(bar.buttonShop, PageType.SHOP), Tuple.Create(bar.buttonTournament, PageType.TOURNAMENT),
				Tuple.Create(bar.buttonFriends, PageType.FRIENDS), Tuple.Create(bar.buttonTrophy, PageType.LEADERBOARD),
				Tuple.Create(bar.buttonClans, PageType.CLANS), Tuple.Create(bar.buttonChallenge, PageType.CHALLENGE),
				Tuple.Create(bar.buttonStartPlay, PageType.BATTLE)
			};
			// The list ends with buttonStartPlay, so the lobby is back on BATTLE before the locked
			// case is tried.
			foreach (var pair in buttons)
			{
				Click(pair.Item1.button);
				Assert.Equal(pair.Item2, LobbyController.Instance.currentPage);
			}

			// Friends unlock after BATTLE_COUNT_TO_UNLOCK_FRIEND (3) games.
			PlayerGameDataService.Instance.SetGamePlayedCount(1);
			// With 1 game played the count left is 3 − 1 = 2, so the page stays on BATTLE and the
			// tooltip reads "2 more battles".
			Click(bar.buttonFriends.button);

			Assert.Equal(PageType.BATTLE, LobbyController.Instance.currentPage);
			var tooltip = UnityEngine.Object.FindObjectOfType<LobbyTutorialActionView>();
			Assert.True(tooltip != null && tooltip.gameObject.activeSelf, "no tooltip");
			Assert.Equal("Play 2 more battles to unlock friends.", tooltip.bubble.msgText.text);
		}

		[Fact]
		public void TopBarCurrenciesOpenTheShopOnceItIsUnlocked()
		{
			// The shop unlocks after BATTLE_COUNT_TO_UNLOCK_SHOP (5) games.
			PlayerGameDataService.Instance.SetGamePlayedCount(4);
			// At 4 games, 5 − 4 = 1 battle is left, and the message uses the singular.
			Click(TopBar.coinButton);
			Assert.Equal(PageType.BATTLE, LobbyController.Instance.currentPage);
			Assert.Equal("Play 1 more battle to unlock the shop.", UnityEngine.Object.FindObjectOfType<LobbyTutorialActionView>().bubble.msgText.text);

			PlayerGameDataService.Instance.SetGamePlayedCount(5);
			// At exactly 5 games the lock is gone, and the diamond button opens the shop just as
			// the coin button would.
			Click(TopBar.diamondButton);
			Assert.Equal(PageType.SHOP, LobbyController.Instance.currentPage);
			// Returns to the start page so the next fact begins on BATTLE.
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
		}

		[Fact]
		public void PlayOpensTheModePopupAndEachModeSendsCmPlayWithItsTypeAndTheChosenSettings()
		{
			// No tutorial popup comes first: each counted as shown often enough, with no lost, split-less... games before.
			ConfigService.Instance.SetPlayerPref(ConfigNames.SHOW_FUNDAMENTAL_RULES_COUNT, 10);
			ConfigService.Instance.SetPlayerPref(ConfigNames.SHOW_SPLIT_TUTORIAL_COUNT, 1);
			ConfigService.Instance.SetPlayerPref(ConfigNames.SHOW_SKILL_TUTORIAL_COUNT, 1);
			// Always-move and joystick are set so the CM_PLAY fields alwaysMove and isJoystick can
			// be checked as true.
			ConfigService.Instance.SetPlayerPref(ConfigNames.DEFAULT_ALWAYS_MOVE, true);
			ConfigService.Instance.SetPlayerPref(ConfigNames.DEFAULT_CONTROLS, EatMe.Movement.MovementType.JOYSTICK);
			// Practice unlocks after SURVIVAL_UNLOCK_GAME_PLAYED (25) games.
			PlayerGameDataService.Instance.SetGamePlayedCount(25);
			foreach (GameType type in new[] { GameType.DEATH_MATCH, GameType.PRACTICE })
			{
				// These counters are zeroed in every round, not once, so the second mode meets the
				// same conditions as the first.
				foreach (ConfigNames count in new[] { ConfigNames.PLAYER_LOSE_COUNT, ConfigNames.HAVENT_EVO_IN_GAME_COUNT, ConfigNames.HAVENT_SPLIT_IN_GAME_COUNT,
					ConfigNames.HAVENT_USE_SKILL_IN_GAME_COUNT, ConfigNames.HAVENT_EAT_ANY_CHEST_N_COIN_COUNT })
					ConfigService.Instance.SetPlayerPref(count, 0);
				// The packet count is taken before the click, so a new CM_PLAY shows up as growth.
				int plays = server.ReceivedPackets<CM_PLAY>().Length;
				Click(UnityEngine.Object.FindObjectOfType<LobbyStartPlayPageView>().playButton);
				var popup = PopupController<ModeSelectionPopupController>.Instance;
				Assert.True(popup.isVisible, "no game-mode popup");
				// Play by itself sends nothing: CM_PLAY waits until a mode is picked in the popup.
				Assert.Equal(plays, server.ReceivedPackets<CM_PLAY>().Length);

				var panel = popup.GetComponent<ModeSelectionPopupView>().selectionPanelView;
				// The timed button stands for DEATH_MATCH and the endless button for PRACTICE.
				Click(type == GameType.DEATH_MATCH ? panel.timedModeBtn : panel.endlessModeBtn);

				Assert.False(popup.isPopupShown);
				Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_PLAY>().Length > plays), "no CM_PLAY");
				CM_PLAY play = server.ReceivedPackets<CM_PLAY>().Last();
				Assert.Equal(type, play.gameType);
				Assert.Equal(0, play.regionId);
				Assert.True(play.alwaysMove);
				Assert.True(play.isJoystick);
				Assert.Empty(server.ReceivedPackets<CM_PLAY_WITH_FRIEND>());

				// The match itself is not this job: the table closes and the lobby comes back.
				Assert.True(game.RunUntil(() => GameStateService.Instance.CurrentState == Calleza.Enums.GameState.TABLE), "not at the table");
				// Sent on the table connection, so the table closes and the game goes back toward
				// the lobby.
				server.Send(new SM_TABLE_CONNECTION_CLOSED { reason = ConnectionCloseReason.END_OF_HANDLING }, "table");
				// The next round's Play click needs the lobby again.
				EnsureInLobby();
			}
		}

		[Fact]
		public void ThePlayersNameOpensTheirOwnProfile()
		{
			int requests = server.ReceivedPackets<CM_PROFILE_REQUEST>().Length;
			Click(TopBar.playerNameButton);

			// The player's own id, which both the request and the response must carry.
			long me = GameDataContainer.PlayerData.PlayerId;
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_PROFILE_REQUEST>().Length > requests), "no CM_PROFILE_REQUEST");
			Assert.Equal(me, server.ReceivedPackets<CM_PROFILE_REQUEST>().Last().uniqueId);
			server.Send(new SM_PROFILE_RESPONSE
			{
				publicInfo = new EMPublicPlayerInfoPD { uniqueId = me, displayName = "Guest", facebookId = "", collectedFishes = new sbyte[] { 0 } },
				stats = new EatMePlayerStatsPD()
			});
			var popup = PopupController<EatMe.Profile.ProfilePopupController>.Instance;
			Assert.True(game.RunUntil(() => popup.isVisible), "no profile popup");
			// An active edit button is how the popup shows the profile is the player's own.
			Assert.True(popup.GetComponent<EatMe.Profile.ProfilePopupView>().editButton.gameObject.activeSelf);
			// Hidden so the next fact starts with no popup on screen.
			popup.Hide();
		}

		[Fact]
		public void SettingsOpenFromTheTopBarAndStoreWhatIsChanged()
		{
			Click(TopBar.settingButton);
			var settings = PopupController<ControllerPopupSettings>.Instance;
			Assert.True(settings.isVisible);
			PlayerLoop.RunFrame();
			var view = settings.GetComponent<SettingsView>();

			// Switching on toggle2 of AlwaysMove should store false, written to PlayerPrefs as the
			// string "False", while the music slider's 0.25 is stored as is.
			view.AlwaysMove.toggle2.isOn = true;
			view.SliderMusic.value = 0.25f;

			Assert.False(ConfigService.Instance.GetConfigBool(ConfigNames.DEFAULT_ALWAYS_MOVE));
			Assert.Equal("False", PlayerPrefs.GetString(ConfigNames.DEFAULT_ALWAYS_MOVE.ToString()));
			Assert.Equal(0.25f, ConfigService.Instance.GetConfigFloat(ConfigNames.DEFAULT_MUSIC_VOLUME));

			Click(view.CloseButton);
			// A condition that never holds makes RunUntil simply run the game up to the 0.5 limit,
			// giving the popup time to finish closing.
			game.RunUntil(() => false, 0.5f);
			Assert.False(settings.isPopupShown);
			Assert.False(PopupManager.Instance.HasAnyPopupShowing);
		}

		[Fact]
		public void SettingsSupportOpensAMailAndTappingTheChosenControlKeepsIt()
		{
			Click(TopBar.settingButton);
			var view = PopupController<ControllerPopupSettings>.Instance.GetComponent<SettingsView>();
			// toggle1 is selected first, and the stored control is read after that; tapping the
			// same toggle again must change neither the toggles nor the setting.
			view.ControlType.toggle1.isOn = true;
			var controls = ConfigService.Instance.GetConfigEnum<EatMe.Movement.MovementType>(ConfigNames.DEFAULT_CONTROLS);

			view.ControlType.toggle1.OnPointerClick(null);

			Assert.True(view.ControlType.toggle1.isOn);
			Assert.False(view.ControlType.toggle2.isOn);
			Assert.Equal(controls, ConfigService.Instance.GetConfigEnum<EatMe.Movement.MovementType>(ConfigNames.DEFAULT_CONTROLS));

			string opened = null;
			// The support action is seen through the log: the handler keeps the message that
			// begins with "Application.OpenURL: ".
			Application.LogCallback onLog = (condition, stackTrace, type) => {
				if (condition.StartsWith("Application.OpenURL: "))
					opened = condition;
			};
			Application.logMessageReceived += onLog;
			try
			{
				view.OnOpenSupport();
			}
			finally
			{
				// Removed in finally so the handler is gone even if OnOpenSupport throws.
				Application.logMessageReceived -= onLog;
			}
			Assert.StartsWith("Application.OpenURL: mailto:", opened);
			Click(view.CloseButton);
		}

		[Fact]
		public void BackOnTheLeaderboardPageAsksToQuit()
		{
			// 100 games so the trophy button is unlocked.
			PlayerGameDataService.Instance.SetGamePlayedCount(100);
			Click(ControllerLobbyBottomBar.Instance.buttonTrophy.button);
			Assert.Equal(PageType.LEADERBOARD, LobbyController.Instance.currentPage);

			// Back on a page other than the start page asks to quit instead of going to BATTLE.
			BackButton();

			var generic = PopupController<GenericPopupController>.Instance;
			Assert.True(generic.isVisible, "no quit question");
			Assert.Equal("GenericPopup_ExitGameTitle", generic.GetComponent<GenericPopupView>().titleText.text);
			// The second back closes the question; the page is then set back to BATTLE for the
			// next fact.
			BackButton();
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
		}

		[Fact]
		public void BackButtonClosesTheTopPopupAndOnTheBareLobbyAsksToQuit()
		{
			PopupController<ControllerPopupSettings>.Instance.ShowSettings();
			BackButton();
			Assert.False(PopupController<ControllerPopupSettings>.Instance.isPopupShown);

			// With no popup left on the bare lobby, back brings up the exit question.
			BackButton();
			var generic = PopupController<GenericPopupController>.Instance;
			Assert.True(generic.isVisible, "no quit question");
			Assert.Equal("GenericPopup_ExitGameTitle", generic.GetComponent<GenericPopupView>().titleText.text);

			BackButton();
			Assert.False(generic.isPopupShown);
		}

		[Fact]
		public void NotEnoughCurrencyPopupLeadsToTheShop()
		{
			var popup = PopupController<NotEnoughCurrencyPopupController>.Instance;
			popup.ShowNotEnoughPopup(CurrencyType.DIAMOND, AcquireItemSource.TOP_BAR_SHELLS);
			Assert.True(popup.isVisible);
			// The title is built from the currency enum name.
			Assert.Equal("Not enough DIAMOND", popup.Title.text);

			Click(popup.ButtonShop);

			Assert.False(popup.isPopupShown);
			Assert.Equal(PageType.SHOP, LobbyController.Instance.currentPage);
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
		}

		[Fact]
		public void DisconnectPopupStaysUntilRetryLogsInAgain()
		{
			var disconnect = PopupController<DisconnectPopupController>.Instance;
			var generic = PopupController<GenericPopupController>.Instance;
			PopupManager.Instance.ShowDisconnectionPopup();
			// While the connection is up, asking for the disconnect popup shows nothing.
			Assert.False(disconnect.isPopupShown, "shown while connected");

			server.Stop();
			Assert.True(game.RunUntil(() => disconnect.isVisible), "no disconnect popup");
			BackButton();
			// Unlike other popups, this one ignores the back button.
			Assert.True(disconnect.isVisible, "the back button closed it");

			// The reconnection gives up and asks: Retry (left) logs in again.
			Assert.True(game.RunUntil(() => generic.isVisible, 20), "no can't-connect question");
			// The server comes back, and the local auth URL points at it so the retried login
			// reaches it.
			server.Start(0, 0, 0);
			ConfigService.Instance.Config.NetworkConfig.EnvData.Local.authUrl = server.AuthUrl;
			// Inactive children are included, so the button indices stay fixed however many
			// buttons are shown.
			Click(generic.GetComponent<GenericPopupView>().ButtonsParent.GetComponentsInChildren<GenericButtonView>(true)[0].button);

			// A retried login must end in the lobby with both popups gone.
			EnsureInLobby();
			Assert.False(disconnect.isPopupShown);
			Assert.False(generic.isPopupShown);
		}

		[Fact]
		public void GenericPopupButtonsRunTheirCallbackAndClose()
		{
			int yes = 0, no = 0;
			var generic = PopupController<GenericPopupController>.Instance;
			generic.ShowQuestion("Title", "Message", "Yes!", "No!", () => yes++, () => no++);
			var view = generic.GetComponent<GenericPopupView>();
			Assert.Equal("Message", view.msgText.text);
			// Index 0 holds the yes button and index 1 the no button; index 2 is a third button
			// that a two-answer question leaves hidden.
			var buttons = view.ButtonsParent.GetComponentsInChildren<GenericButtonView>(true);
			Assert.Equal("No!", buttons[1].buttonText.text);
			Assert.False(buttons[2].gameObject.activeSelf);

			// Only the no callback should run, and only once, and the popup should close.
			Click(buttons[1].button);

			Assert.Equal(0, yes);
			Assert.Equal(1, no);
			Assert.False(generic.isPopupShown);
		}
	}
}
