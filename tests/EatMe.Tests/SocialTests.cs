/*
 * Covers sign-in choices, free shells, settings volumes, push registration, fishbowl reminders,
 * rate-us, Tapjoy and sharing, each driven from lobby UI or server packets. Outside answers come
 * from test calls on the plug-in classes: Advertisement.ReportReady and FinishPlaying,
 * NotificationService.ReportRegistered, TJPlacement.ReportReward and ReportContent. UniRatePlugin
 * and AndroidJavaObject record what the game asked of them. The helpers build the state a test
 * needs: SendPlayerInfo pushes stats, StartPage reopens the battle page, OpenFreeShells opens the
 * popup, and EndAMatch plays a death match through MatchScene to its results and back. Dispose
 * closes the free-shells popup if a test left it open.
 */
using System;
using System.Linq;
using BranoVex.Auth;
using BranoVex.Network;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Config;
using EatMe.FishBowl;
using EatMe.GameOver;
using EatMe.Scripts.GameData;
using EatMe.Tapjoy;
using EatMe.Tutorial;
using Assets.EatMe.Scripts.Tapjoy;
using EatMe.UI.Lobby;
using EatMe.UI.Lobby_2_0;
using GameServer;
using TapjoyUnity;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static EatMe.Tests.GameFixture;

namespace EatMe.Tests
{
	/// <summary>
	/// The jobs that reach outside services, through the game's own code as the lobby joins it, with the plug-in
	/// stand-ins answering as a device without accounts or ads: sign-in, free shells, analytics, push, rate-us
	/// and Tapjoy. Where an outside service must answer (an ad played to its end, a push id, a Tapjoy reward),
	/// the test's own call on the stand-in does it.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class SocialTests : IDisposable
	{
		readonly GameFixture game;
		readonly GameServerStandIn server;

		public SocialTests(GameFixture game)
		{
			this.game = game;
			server = game.Server;
			// Runs before each test, as xUnit makes a new instance for every test.
			Assert.True(game.RunUntil(() => game.InLobby), "not in the lobby");
		}

		public void Dispose()
		{
			if (PopupController<GetFreeShellPopupController>.Instance.isPopupShown)
				PopupController<GetFreeShellPopupController>.Instance.Hide();
		}

		[Fact]
		public void ChoosingFacebookOrGooglePlayLoginWithNoAccountLeavesAGuestLoginInTheLobby()
		{
			LoginService login = LoginService.Instance;
			// The same generic popup view shows both the social-login choice and the failure
			// message; Buttons reads its buttons in child order.
			GenericPopupView popup = PopupController<GenericPopupController>.Instance.GetComponent<GenericPopupView>();
			int auths = server.AuthRequests.Length;

			// Facebook: the sign-in fails and the guest login goes on.
			login.ShowLoginSocialPopup();
			// Index 0 is the Facebook choice. With no account the sign-in fails, and the session
			// stays logged in as a guest.
			Click(Buttons(popup)[0]);
			Assert.False(PopupController<GenericPopupController>.Instance.isPopupShown);
			Assert.False(login.ConnectedToFacebook);
			Assert.Equal(LoginService.LoginState.LOGGED_IN, login.CurrentLoginState);

			// Google Play: the sign-in fails after the logout; once told, the player logs in again as a guest.
			login.ShowLoginSocialPopup();
			// Index 1 is Google Play. The session is logged out first, so the failed sign-in
			// leaves LOGIN_FAILED and a failure popup whose first button logs in again.
			Click(Buttons(popup)[1]);
			Assert.Equal(LoginService.LoginState.LOGIN_FAILED, login.CurrentLoginState);
			Assert.Equal("Login Failed", popup.titleText.text);
			Click(Buttons(popup)[0]);

			Assert.True(game.RunUntil(() => login.CurrentLoginState == LoginService.LoginState.LOGGED_IN
				&& game.State == Calleza.Enums.GameState.LOBBY && LobbyController.Instance.IsLobbyShowing, 20), "not back in the lobby");
			// Exactly one new auth request, a guest one: it carries device_id and no token.
			Assert.Equal(auths + 1, server.AuthRequests.Length);
			Assert.Contains("device_id=", server.AuthRequests.Last());
			Assert.DoesNotContain("token=", server.AuthRequests.Last());
			Assert.False(PopupController<GenericPopupController>.Instance.isPopupShown);
		}

		[Fact]
		public void FreeShellsWithNoAdReadySaysSoAndGrantsNothing()
		{
			GetFreeShellPopupView view = OpenFreeShells();
			// With no ad ready, the button is disabled and shows the localized no-video text.
			Assert.False(view.VideoButton.interactable);
			Assert.Equal(SmartLocalization.LanguageManager.Instance.GetTextValue("Continue_NoVideoAvailable"), view.VideoText.text);

			// A tap on it does nothing: no ad, no reward request.
			int sent = server.ReceivedPackets<CM_WATCHED_VIDEO>().Length;
			// The click event goes straight to the button. The popup must stay open, and no reward
			// request may appear over the 0.5 of waiting below.
			view.VideoButton.OnPointerClick(new PointerEventData(EventSystem.current));

			Assert.True(PopupController<GetFreeShellPopupController>.Instance.isPopupShown);
			game.RunUntil(() => false, 0.5f);
			Assert.Equal(sent, server.ReceivedPackets<CM_WATCHED_VIDEO>().Length);
		}

		[Fact]
		public void FreeShellsVideoWatchedToItsEndAsksTheServerForTheRewardOnce()
		{
			// Marks the rewarded placement ready before the popup opens, so the button comes up
			// interactable.
			Advertisement.ReportReady("rewardedVideo");
			GetFreeShellPopupView view = OpenFreeShells();
			Assert.True(view.VideoButton.interactable);
			int sent = server.ReceivedPackets<CM_WATCHED_VIDEO>().Length;

			Click(view.VideoButton);
			// The tap closes the popup and starts the ad, but no reward request goes out until the
			// ad finishes.
			Assert.False(PopupController<GetFreeShellPopupController>.Instance.isPopupShown);
			game.RunUntil(() => false, 0.3f);
			Assert.Equal(sent, server.ReceivedPackets<CM_WATCHED_VIDEO>().Length);

			Advertisement.FinishPlaying();
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_WATCHED_VIDEO>().Length > sent), "no CM_WATCHED_VIDEO");
			// The extra frames confirm the finished ad asks for its reward a single time.
			game.RunUntil(() => false, 0.3f);
			Assert.Equal(sent + 1, server.ReceivedPackets<CM_WATCHED_VIDEO>().Length);
		}

		[Fact]
		public void VolumesChangedInTheSettingsGoToTheServerWithTheirValuesOnClose()
		{
			Click(LobbyTopBarController.Instance.GetComponent<LobbyTopBarView>().settingButton);
			PlayerLoop.RunFrame();
			SettingsView view = PopupController<ControllerPopupSettings>.Instance.GetComponent<SettingsView>();
			int sent = server.ReceivedPackets<CM_CLIENT_EVENT_WITH_VALUE>().Length;
			// Each value differs from the slider's current one, e.g. 0.38 when music is already at
			// 0.37, so setting it really changes the slider.
			float music = view.SliderMusic.value == 0.37f ? 0.38f : 0.37f;
			float sound = view.SliderSound.value == 0.62f ? 0.63f : 0.62f;

			view.SliderMusic.value = music;
			view.SliderSound.value = sound;
			Click(view.CloseButton);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_CLIENT_EVENT_WITH_VALUE>().Length >= sent + 2), "no CM_CLIENT_EVENT_WITH_VALUE");
			CM_CLIENT_EVENT_WITH_VALUE[] events = server.ReceivedPackets<CM_CLIENT_EVENT_WITH_VALUE>().Skip(sent).ToArray();
			// The server gets each volume as its float ToString, so the expected value is built
			// the same way.
			Assert.Contains(events, e => e.type == AnalyticEvent.MUSIC_VOLUME_STATE_UPDATED && e.value == music.ToString());
			Assert.Contains(events, e => e.type == AnalyticEvent.SOUND_VOLUME_STATE_UPDATED && e.value == sound.ToString());
			Assert.False(PopupController<ControllerPopupSettings>.Instance.isPopupShown);
		}

		[Fact]
		public void ThePushIdIsRegisteredWithTheServerAndEmptyWhenTheSettingIsOff()
		{
			int sent = server.ReceivedPackets<CM_REGISTER_DEVICE_PUSH_NOTIFICATION>().Length;

			// Registered once with the setting on and once with it off. The second registration
			// must carry an empty id, and the setting is turned back on for later tests.
			NPBinding.NotificationService.ReportRegistered("push-id-17");
			ConfigService.Instance.SetPlayerPref(ConfigNames.TOGGLE_PUSH_NOTIFICATION, false);
			NPBinding.NotificationService.ReportRegistered("push-id-17");
			ConfigService.Instance.SetPlayerPref(ConfigNames.TOGGLE_PUSH_NOTIFICATION, true);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_REGISTER_DEVICE_PUSH_NOTIFICATION>().Length >= sent + 2), "no registration");
			Assert.Equal(new[] { "push-id-17", "" },
				server.ReceivedPackets<CM_REGISTER_DEVICE_PUSH_NOTIFICATION>().Skip(sent).Select(p => p.pushNotificationRegId));
		}

		[Fact]
		public void AFishBowlUnlockSchedulesItsReminderAndOpeningTheBowlCancelsIt()
		{
			FishBowlTemplate template = new FishBowlTemplate
			{
				templateId = 1717, rarity = FishBowlRarity.EPIC, totalUnlockTimeSec = 7200,
				rewards = new[] { new FishBowlReward { type = FishBowlRewardType.GOLD, min = 10, max = 20 } }
			};
			server.Send(new SM_FISHBOWL_TEMPLATES { templates = new[] { template } });
			// Slot 3 holds a locked bowl with 7200 s to unlock; the wait makes sure the client has
			// it before scheduled notifications are counted.
			server.Send(new SM_FISHBOWL_SLOT { slotId = 3, state = FishBowlSlotState.LOCKED, item = template, stateChangeTimeLeftSec = 7200 });
			Assert.True(game.RunUntil(() => FishBowlService.Instance.GetFishBowl(3).State == FishBowlSlotState.LOCKED), "no locked bowl");
			int scheduled = NPBinding.NotificationService.ScheduledNotifications.Length;

			server.Send(new SM_UNLOCK_FISHBOWL_SLOT { slotId = 3, result = FishBowlUnlockResult.SUCCESS });
			// A successful unlock schedules one reminder. Its fire date must be between 7190 and
			// 7200 s from now, with the slack covering the frames run in between.
			Assert.True(game.RunUntil(() => NPBinding.NotificationService.ScheduledNotifications.Length == scheduled + 1), "nothing scheduled");
			VoxelBusters.NativePlugins.CrossPlatformNotification reminder = NPBinding.NotificationService.ScheduledNotifications.Last();
			Assert.InRange((reminder.FireDate - DateTime.Now).TotalSeconds, 7190, 7200);

			// Opening the bowl and the slot turning EMPTY must remove that same reminder.
			server.Send(new SM_OPEN_FISHBOWL_SLOT { slotId = 3, fishbowlTemplateId = 1717, result = FishBowlOpenResult.SUCCESS, rewards = new FishBowlOpenReward[0] });
			server.Send(new SM_FISHBOWL_SLOT { slotId = 3, state = FishBowlSlotState.EMPTY, item = template });
			Assert.True(game.RunUntil(() => NPBinding.NotificationService.ScheduledNotifications.Length == scheduled), "not cancelled");
			Assert.DoesNotContain(reminder, NPBinding.NotificationService.ScheduledNotifications);
		}

		[Fact]
		public void RateUsAsksOnEveryFifthTopFiveWinAndTheSettingsRowOpensTheStorePage()
		{
			MatchScene scene = new MatchScene(game);
			SendPlayerInfo(20);
			// The wins earlier tests played are a day old: the count starts again.
			PlayerPrefs.SetString("rateus_gamewon_time", DateTime.Now.AddDays(-2).Ticks.ToString());
			int prompts = UniRatePlugin.PromptsShown;
			foreach (int rank in new[] { 0, 4, 5, 1, 2 })
			{
				Assert.Equal(prompts, UniRatePlugin.PromptsShown);
				EndAMatch(scene, rank);
			}
			Assert.Equal(prompts, UniRatePlugin.PromptsShown);
			EndAMatch(scene, 3);
			Assert.Equal(prompts + 1, UniRatePlugin.PromptsShown);

			// The settings' rate-us row (its button calls the view's OnRateUs).
			PopupController<ControllerPopupSettings>.Instance.ShowSettings();
			PopupController<ControllerPopupSettings>.Instance.GetComponent<SettingsView>().OnRateUs();
			// The opened page must be the store's app details page, as recorded by UniRatePlugin.
			Assert.Contains("play.google.com/store/apps/details", UniRatePlugin.OpenedRatePage);
			PopupController<ControllerPopupSettings>.Instance.HideSettings();
		}

		[Fact]
		public void ATapjoyRewardAsksTheServerForItsCoinsAndTheStarterPackOpensOnceReady()
		{
			// Tapjoy's placements come with the lobby once the player has a name: here, back from a match.
			if (!ConfigService.Instance.GetConfigBool(ConfigNames.SETUP_PLAYER_NAME))
			{
				PopupController<SetupNameTutorialPopupController>.Instance.Show();
				SetupNameTutorialPopupView name = PopupController<SetupNameTutorialPopupController>.Instance.GetComponent<SetupNameTutorialPopupView>();
				name.nameField.text = "Nemo";
				Click(name.confirmBtn);
			}
			if (UnityEngine.Object.FindObjectOfType<TapjoyPlacement>() == null)
			{
				MatchScene scene = new MatchScene(game);
				scene.EnterMatch();
				scene.LeaveMatch();
			}
			Assert.True(game.RunUntil(() => UnityEngine.Object.FindObjectOfType<TapjoyPlacement>() != null), "no Tapjoy placements");
			int sent = server.ReceivedPackets<CM_TAPJOY_GIVEAWAY>().Length;
			// A 35-coin reward reported by the placement must reach the server as
			// CM_TAPJOY_GIVEAWAY with count 35.
			TJPlacement.ReportReward("Reward", "Coins", 35);
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_TAPJOY_GIVEAWAY>().Length > sent), "no CM_TAPJOY_GIVEAWAY");
			Assert.Equal(35, server.ReceivedPackets<CM_TAPJOY_GIVEAWAY>().Last().count);

			// The start page's sale button shows the starter pack from the fifth game, once Tapjoy has it.
			string shown = null;
			Action<TJPlacement> onShow = placement => shown = placement.GetName();
			TJPlacement.OnContentShow += onShow;
			// 20 games is past the fifth, yet the sale button stays hidden until Tapjoy has the
			// content and is connected.
			SendPlayerInfo(20);
			LobbyStartPlayPageView start = StartPage();
			Assert.False(start.SaleButton.gameObject.activeSelf);

			// The content report plus the connection make IsStarterPackReady true; StartPage then
			// reopens the page so the button shows.
			TJPlacement.ReportContent("StarterPack");
			TapjoyUnity.Tapjoy.ReportConnected();
			Assert.True(TapjoyService.Instance.IsStarterPackReady());
			start = StartPage();
			Assert.True(start.SaleButton.gameObject.activeSelf);
			// The button is reached through SaleButton's reflection; its click must show the
			// StarterPack placement, caught by OnContentShow.
			Click(SaleButton(start));
			TJPlacement.OnContentShow -= onShow;
			Assert.Equal("StarterPack", shown);
		}

		[Fact]
		public void TheSettingsShareRowHandsTheScreenshotAndItsTextToAndroidsShare()
		{
			PopupController<ControllerPopupSettings>.Instance.ShowSettings();
			int calls = AndroidJavaObject.Calls.Count;
			// The settings' share row (its button calls the view's OnShare): the share runs once the settings are hidden.
			PopupController<ControllerPopupSettings>.Instance.GetComponent<SettingsView>().OnShare();
			// The share runs only after the settings hide, so the test waits for startActivity
			// among the calls made since the count, then looks for a putExtra carrying the share
			// link.
			Assert.True(game.RunUntil(() => AndroidJavaObject.Calls.Skip(calls).Any(call => call.Contains("startActivity"))), "no share");
			Assert.Contains(AndroidJavaObject.Calls.Skip(calls), call => call.Contains("putExtra") && call.Contains("https://share.example/eatme"));
			Assert.False(PopupController<ControllerPopupSettings>.Instance.isPopupShown);
		}

		[Fact]
		public void TheFriendsPageShareButtonHandsTheInviteLinkToAndroidsShare()
		{
			LobbyController.Instance.ChangePageFromOutside(PageType.FRIENDS);
			int calls = AndroidJavaObject.Calls.Count;
			Click(UnityEngine.Object.FindObjectOfType<LobbyFriendsView>().shareButton);
			// The invite extra carries "label=" followed by the player's id.
			Assert.Contains(AndroidJavaObject.Calls.Skip(calls), call => call.Contains("putExtra") && call.Contains("label=" + GameDataContainer.PlayerData.PlayerId));
			Assert.Contains("startActivity", AndroidJavaObject.Calls.Last());
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
		}

		void EndAMatch(MatchScene scene, int rank)
		{
			scene.EnterMatch();
			// Six entries. The player's own owner id sits at the index given by rank, and the
			// others get -1 - i. Points fall with the index: rank 3 puts the player at entry 3
			// with 57 points.
			DeathMatchEndEntry[] result = Enumerable.Range(0, 6).Select(i => new DeathMatchEndEntry
			{
				ownerId = i == rank ? scene.MyOwnerId : -1 - i, points = (short)(60 - i), foodCount = 600 - i
			}).ToArray();
			int received = server.ReceivedPackets<CM_LAST_GAME_RESULT_RECEIVED>().Length;
			// The end packet is stamped with the next frame id, and SendFrame then delivers that
			// frame.
			int frame = scene.NextFrame;
			server.Send(new SM_DEATH_MATCH_END { frameId = frame, result = result, rewardedFishBlowSlot = -1, content = new FishbowlContent[0] });
			scene.SendFrame(frame, f => { });
			// The client's CM_LAST_GAME_RESULT_RECEIVED shows the match end was handled.
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_LAST_GAME_RESULT_RECEIVED>().Length > received), "no match end");
			// The results' Continue, with no reward to claim, goes back to the lobby.
			GameOverView view = scene.View<GameOverView>();
			Assert.True(scene.RunUntil(() => !view.IsPlayingIntroSequence, 20), "results not shown");
			Click(view.ContinueButton);
			// Leaves the table and reopens the start page, so the next EndAMatch begins in the
			// lobby.
			scene.LeaveTable();
			StartPage();
		}

		LobbyStartPlayPageView StartPage()
		{
			// Going to SHOP and back makes the battle page open anew even when it is already the
			// current page.
			LobbyController.Instance.ChangePageFromOutside(PageType.SHOP);
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			Assert.True(game.RunUntil(() => LobbyController.Instance.IsLobbyShowing && LobbyController.Instance.currentPage == PageType.BATTLE), "no start page");
			return UnityEngine.Object.FindObjectOfType<LobbyStartPlayPageView>();
		}

		/// <summary>The player's id and stats as the server sends them; the free shells button opens from the 20th game.</summary>
		void SendPlayerInfo(int games)
		{
			// Raw JSON with the client's own account id, so it is taken as this player's info;
			// gamesPlayed is set to the given count.
			server.Send("{\"packet\":\"SM_PLAYER_INFO\",\"playerId\":" + Server.INSTANCE.AuthServer.AccountId
				+ ",\"playerName\":\"Nemo\",\"displayAds\":true,\"playerStats\":{\"gamesPlayed\":" + games + "}}");
			Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.PlayerStats.gamesPlayed == games), "no stats");
		}

		GetFreeShellPopupView OpenFreeShells()
		{
			SendPlayerInfo(20);
			LobbyStartPlayPageView start = StartPage();
			// Hidden first, so the popup state checked below comes from this tap.
			PopupController<GetFreeShellPopupController>.Instance.Hide();
			Click(start.FreeShellButton.freeButton);
			Assert.True(game.RunUntil(() => PopupController<GetFreeShellPopupController>.Instance.isPopupShown), "no free shells popup");
			return UnityEngine.Object.FindObjectOfType<GetFreeShellPopupView>();
		}

		/// <summary>The start page's sale button (a private serialized field of its view).</summary>
		static UnityEngine.UI.Button SaleButton(LobbyStartPlayPageView start)
		{
			// saleButton is a non-public instance field of TapjoySaleButtonView, and
			// start.SaleButton is that view.
			return (UnityEngine.UI.Button)typeof(EatMe.Lobby.TapjoySaleButtonView).GetField("saleButton", System.Reflection.BindingFlags.NonPublic
				| System.Reflection.BindingFlags.Instance).GetValue(start.SaleButton);
		}

		static UnityEngine.UI.Button[] Buttons(GenericPopupView popup)
		{
			// Includes inactive children, so the indexes follow child order whether or not a
			// button is shown.
			return popup.ButtonsParent.GetComponentsInChildren<GenericButtonView>(true).Select(b => b.button).ToArray();
		}
	}
}
