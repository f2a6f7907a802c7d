using System;
using System.Linq;
using BranoVex.Network;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Config;
using EatMe.FishBowl;
using EatMe.GameData;
using EatMe.Scripts.GameData;
using EatMe.Tutorial;
using EatMe.Tutorial.ChestAndCoin;
using EatMe.UI.Lobby_2_0;
using GameServer;
using UnityEngine.UI;
using Xunit;
using static EatMe.Tests.GameFixture;

namespace EatMe.Tests
{
	/// <summary>
	/// The tutorials and tooltips as the lobby joins them: the start page's tutorial loop for a new player, the
	/// tooltips, the tutorial popups before a game and the set-up name popup, against the server stand-in on loopback.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class TutorialTests : IDisposable
	{
		readonly GameFixture game;
		readonly GameServerStandIn server;

		public TutorialTests(GameFixture game)
		{
			this.game = game;
			server = game.Server;
			LobbyTutorialLeft();
			EnsureInLobby();
		}

		/// <summary>
		/// The other tests' player has no lobby tutorial step left to show.
		/// </summary>
		public void Dispose()
		{
			LobbyTutorialLeft();
		}

		#region Helpers

		void EnsureInLobby()
		{
			Assert.True(game.RunUntil(() => game.State == Calleza.Enums.GameState.LOBBY && Server.INSTANCE.IsMasterConnected()
				&& !LoadingController.Instance.isLoading), "not in the lobby");
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
		}

		/// <summary>
		/// Marks every step of the start page's tutorial done but the given ones.
		/// </summary>
		static void LobbyTutorialLeft(params ConfigNames[] notDone)
		{
			foreach (ConfigNames step in new[] {
				ConfigNames.SETUP_PLAYER_NAME, ConfigNames.ATTEMPTED_LOGIN_SOCIAL, ConfigNames.TUTORIAL_CLAIM_FISH_BOWL,
				ConfigNames.TUTORIAL_LOBBY_WELCOME_TOOLTIP, ConfigNames.TUTORIAL_LETS_BATTLE_CALLOUT, ConfigNames.TUTORIAL_FEEDING,
				ConfigNames.TUTORIAL_QUEST_INTRO_TOOLTIP, ConfigNames.TUTORIAL_CHANGE_FISH })
			{
				ConfigService.Instance.SetPlayerPref(step, !notDone.Contains(step));
			}
		}

		/// <summary>
		/// What the start page's tutorial loop waits for besides the fish collection: the quests, and the bowl slots
		/// (slot 0 holds the given bowl).
		/// </summary>
		void SendQuestsAndSlots(FishBowlSlotState state, FishBowlTemplate bowl)
		{
			server.Send(new SM_DAILY_TASK_INFO
			{
				taskId = 9001, fishId = -1, period = DailyTaskPeriod.NONE, type = DailyTaskType.EAT_FISHES, maxProgress = 3,
				reward = new FishBowlTemplate { templateId = 1, rarity = FishBowlRarity.COMMON, rewards = new FishBowlReward[0] }
			});
			for (sbyte slot = 0; slot < 5; slot++)
			{
				server.Send(slot == 0 ? new SM_FISHBOWL_SLOT { slotId = 0, state = state, item = bowl, stateChangeTimeLeftSec = 60 }
					: new SM_FISHBOWL_SLOT { slotId = slot, state = FishBowlSlotState.EMPTY, item = Bowl(FishBowlRarity.COMMON) });
			}
		}

		static FishBowlTemplate Bowl(FishBowlRarity rarity)
		{
			return new FishBowlTemplate { templateId = 1, rarity = rarity, totalUnlockTimeSec = 60, rewards = new FishBowlReward[0] };
		}

		/// <summary>
		/// The shown tutorial view whose bubble says the text.
		/// </summary>
		LobbyTutorialActionView Step(string text)
		{
			LobbyTutorialActionView step = null;
			Assert.True(game.RunUntil(() => (step = UnityEngine.Object.FindObjectsOfType<LobbyTutorialActionView>()
				.FirstOrDefault(view => view.gameObject.activeInHierarchy && view.bubble.msgText.text == text)) != null), "no tutorial step " + text);
			return step;
		}

		/// <summary>
		/// Runs frames without waiting for the clock, for a popup's own timed animation.
		/// </summary>
		bool RunAnimationUntil(Func<bool> condition)
		{
			UnityEngine.PlayerLoop.RealTime = false;
			bool done = game.RunUntil(condition, 30);
			UnityEngine.PlayerLoop.RealTime = true;
			return done;
		}

		#endregion

		[Fact]
		public void NewPlayersFishBowlTutorialRunsStepByStepThroughTheTutorialViewAndOnlyOnce()
		{
			// Bowls open free at five minutes or less.
			server.Send(new SM_GAME_SETTINGS { DefaultControlsJoystick = true, DefaultMusicVol = 1, DefaultSoundVol = 1, FreeFishBowlOpenMinutes = 5 });
			SendQuestsAndSlots(FishBowlSlotState.LOCKED, Bowl(FishBowlRarity.TUTORIAL));
			Assert.True(game.RunUntil(() => FishBowlService.Instance.HasTutorialFishBowl), "no tutorial bowl");
			LobbyTutorialLeft(ConfigNames.TUTORIAL_CLAIM_FISH_BOWL, ConfigNames.TUTORIAL_LOBBY_WELCOME_TOOLTIP);
			// A bowl new to the slot flies in when the start page shows again.
			LobbyController.Instance.ChangePageFromOutside(PageType.LEADERBOARD);
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			FishBowlPopupView popup = PopupController<FishBowlPopupController>.Instance.GetComponent<FishBowlPopupView>();

			// Tap the slot: it is brought in front of the dimmed lobby until tapped.
			FishBowlSlotView slot = UnityEngine.Object.FindObjectOfType<LobbyStartPlayPageView>().FishBowlSlotViewPlaceholders[0]
				.GetComponentInChildren<FishBowlSlotView>();
			LobbyTutorialActionView step = Step("Tutorial_TAP_FISH_BOWL_SLOT");
			Assert.Equal(step.transform, slot.transform.parent);
			Assert.True(step.dim.activeSelf);
			Click(slot.slotButton);
			Assert.False(step.gameObject.activeSelf);
			Assert.NotEqual(step.transform, slot.transform.parent);

			// Start unlocking, in the bowl's popup.
			int unlocks = server.ReceivedPackets<CM_UNLOCK_FISHBOWL_SLOT>().Length;
			step = Step("Tutorial_TAP_START_UNLOCK");
			Click(popup.StartUnlockButton);
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_UNLOCK_FISHBOWL_SLOT>().Length > unlocks), "no CM_UNLOCK_FISHBOWL_SLOT");
			Assert.False(step.gameObject.activeSelf);
			server.Send(new SM_UNLOCK_FISHBOWL_SLOT { slotId = 0, result = FishBowlUnlockResult.SUCCESS });
			server.Send(new SM_FISHBOWL_SLOT { slotId = 0, state = FishBowlSlotState.UNLOCKING, item = Bowl(FishBowlRarity.TUTORIAL), stateChangeTimeLeftSec = 60 });

			// Open it (free at a minute left): the claim is stored, and the loop goes on to the next step although the
			// bowl stays in the slot until the server answers.
			int opens = server.ReceivedPackets<CM_FORCED_OPEN_FISHBOWL_SLOT>().Length;
			step = Step("Tutorial_TAP_FORCE_OPEN");
			Click(popup.OpenNowButton);
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_FORCED_OPEN_FISHBOWL_SLOT>().Length > opens), "no CM_FORCED_OPEN_FISHBOWL_SLOT");
			Assert.True(ConfigService.Instance.GetConfigBool(ConfigNames.TUTORIAL_CLAIM_FISH_BOWL));
			Click(Step("Tutorial_LOBBY_WELCOME").bubble.okBtn);
			Assert.True(FishBowlService.Instance.HasTutorialFishBowl);
			Assert.True(ConfigService.Instance.GetConfigBool(ConfigNames.TUTORIAL_LOBBY_WELCOME_TOOLTIP));
			server.Send(new SM_FISHBOWL_SLOT { slotId = 0, state = FishBowlSlotState.EMPTY, item = Bowl(FishBowlRarity.COMMON) });
		}

		[Fact]
		public void LockedButtonAndDailyDealTooltipsShowTheirTextAndCloseOnTheNextTap()
		{
			int done = 0, played = PlayerGameDataService.Instance.GamePlayedCount;
			Action onDone = () => done++;
			TooltipService.Instance.OnActionDoneEvent += onDone;
			try
			{
				// The shop unlocks after BATTLE_COUNT_TO_UNLOCK_SHOP (5) games; a tap closes the tooltip.
				PlayerGameDataService.Instance.SetGamePlayedCount(0);
				Click(ControllerLobbyBottomBar.Instance.buttonShop.button);
				LobbyTutorialActionView tooltip = Step("Play 5 more battles to unlock the shop.");
				Click(tooltip.blocker);
				Assert.False(tooltip.gameObject.activeSelf);
				Assert.Equal(1, done);

				// A daily deal already bought: opening the shop points at it with the hint.
				PlayerGameDataService.Instance.SetGamePlayedCount(5);
				ConfigService.Instance.SetPlayerPref(ConfigNames.DAILY_SHOP_TOOLTIP, false);
				GameDataContainer.PlayerData.coin = -1;
				server.Send(new SM_PURCHASES_CONFIGURATION { purchaseConfiguration = new[] { new PurchaseConfigPacketData
				{
					productId = "tutorial.deal", productType = ProductType.CHEST, marketType = MarketType.DAILY_CHIPS_STORE, priceValue = 300,
					count = 1, countMod = 1f, productExtraVal = 1, name = "tutorial.deal", priceToDisplay = "300", currency = "USD", imageId = 1
				} } });
				server.Send(new SM_DAILY_SALES
				{
					dailySales = new[] { new DailySaleData { productId = "tutorial.deal", alreadyBought = true } },
					resetTimestampSecUtc = (int)DateTimeOffset.UtcNow.AddHours(1).ToUnixTimeSeconds()
				});
				server.Send(new SM_CHIPS_UPDATED { chips = 0 });
				Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.coin == 0), "packets not handled");
				Click(ControllerLobbyBottomBar.Instance.buttonShop.button);
				tooltip = Step("Tutorial_DAILY_SHOP_TOOLTIP");
				Click(tooltip.blocker);
				Assert.False(tooltip.gameObject.activeSelf);
				Assert.Equal(2, done);
			}
			finally
			{
				TooltipService.Instance.OnActionDoneEvent -= onDone;
				// More games would queue the lobby's daily popups for the tests after these.
				PlayerGameDataService.Instance.SetGamePlayedCount(played);
				LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			}
		}

		[Fact]
		public void PlayShowsTheTutorialPopupsInTheirOrderAndClosingOneStartsTheGame()
		{
			// The counters are put back after, so the games later tests play show no tutorial popup they don't expect.
			ConfigNames[] counters = { ConfigNames.SHOW_FUNDAMENTAL_RULES_COUNT, ConfigNames.PLAYER_LOSE_COUNT, ConfigNames.SHOW_SPLIT_TUTORIAL_COUNT,
				ConfigNames.SHOW_SKILL_TUTORIAL_COUNT, ConfigNames.SHOW_EVO_TUTORIAL_COUNT, ConfigNames.HAVENT_EVO_IN_GAME_COUNT,
				ConfigNames.HAVENT_EAT_ANY_CHEST_N_COIN_COUNT, ConfigNames.HAVENT_SPLIT_IN_GAME_COUNT, ConfigNames.HAVENT_USE_SKILL_IN_GAME_COUNT };
			int[] before = counters.Select(ConfigService.Instance.GetConfigInt).ToArray();
			// None shown yet, except evolution: seen once and no evolution in the last two games; twenty games without
			// a chest or coin.
			int[] values = { 0, 0, 0, 0, 1, 2, 20, 0, 0 };
			for (int i = 0; i < counters.Length; i++)
				ConfigService.Instance.SetPlayerPref(counters[i], values[i]);
			try
			{
				PlayThroughTheTutorialPopups();
			}
			finally
			{
				for (int i = 0; i < counters.Length; i++)
					ConfigService.Instance.SetPlayerPref(counters[i], before[i]);
			}
		}

		void PlayThroughTheTutorialPopups()
		{
			PlayThrough(PopupController<FundamentalRulesPopupController>.Instance, () =>
				Click(PopupController<FundamentalRulesPopupController>.Instance.GetComponent<FundamentalRulesPopupView>().panelBtn));
			PlayThrough(PopupController<EvolutionTutorialPopupController>.Instance, () =>
			{
				// OK comes once the pages have played.
				Button ok = PopupController<EvolutionTutorialPopupController>.Instance.GetComponent<EvolutionTutorialPopupView>().OkBtn;
				Assert.True(RunAnimationUntil(() => ok.gameObject.activeInHierarchy), "no OK");
				Click(ok);
			});
			PlayThrough(PopupController<SplitTutorialPopupController>.Instance, () => TapUntilClosed(PopupController<SplitTutorialPopupController>.Instance,
				PopupController<SplitTutorialPopupController>.Instance.GetComponent<SplitTutorialPopupView>().panelBtn));
			PlayThrough(PopupController<SkillTutorialPopupController>.Instance, () => TapUntilClosed(PopupController<SkillTutorialPopupController>.Instance,
				PopupController<SkillTutorialPopupController>.Instance.GetComponent<SkillTutorialPopupView>().panelBtn));
			PlayThrough(PopupController<ChestAndCoinTutorialPopupController>.Instance, () =>
			{
				Button ok = PopupController<ChestAndCoinTutorialPopupController>.Instance.GetComponent<ChestAndCoinTutorialPopupView>().okBtn;
				for (int page = 0; page < 3; page++)
				{
					Assert.True(RunAnimationUntil(() => ok.gameObject.activeInHierarchy), "no OK on page " + page);
					Click(ok);
				}
			});
			PlayThrough(null, null);
		}

		/// <summary>
		/// Play, then the death match in the game-mode popup, shows the popup (with none, joins at once); closing it
		/// joins: CM_PLAY, the table, and back.
		/// </summary>
		void PlayThrough(IPopupController popup, Action close)
		{
			int plays = server.ReceivedPackets<CM_PLAY>().Length;
			Click(UnityEngine.Object.FindObjectOfType<LobbyStartPlayPageView>().playButton);
			Click(PopupController<EatMe.GameMode.ModeSelectionPopupController>.Instance.GetComponent<EatMe.GameMode.ModeSelectionPopupView>()
				.selectionPanelView.timedModeBtn);
			if (popup != null)
			{
				Assert.True(popup.isPopupShown, popup.GetType().Name + " not shown");
				game.RunUntil(() => false, 0.3f);
				Assert.Equal(plays, server.ReceivedPackets<CM_PLAY>().Length);
				close();
				Assert.False(popup.isPopupShown, popup.GetType().Name + " still shown");
			}

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_PLAY>().Length > plays), "no CM_PLAY");
			Assert.True(game.RunUntil(() => game.State == Calleza.Enums.GameState.TABLE), "not at the table");
			server.Send(new SM_TABLE_CONNECTION_CLOSED { reason = ConnectionCloseReason.END_OF_HANDLING }, "table");
			EnsureInLobby();
		}

		static void TapUntilClosed(IPopupController popup, Button button)
		{
			for (int taps = 0; popup.isPopupShown && taps < 10; taps++)
				Click(button);
		}

		[Fact]
		public void SetupNamePopupSendsTheTypedNameAndTheTopBarShowsIt()
		{
			LobbyTutorialLeft(ConfigNames.SETUP_PLAYER_NAME);
			SendQuestsAndSlots(FishBowlSlotState.EMPTY, Bowl(FishBowlRarity.COMMON));
			int names = server.ReceivedPackets<CM_SET_PLAYER_NAME>().Length;
			var popup = PopupController<SetupNameTutorialPopupController>.Instance;
			Assert.True(game.RunUntil(() => popup.isVisible), "no set-up name popup");
			var view = popup.GetComponent<SetupNameTutorialPopupView>();

			view.nameField.text = "Bubbles";
			Click(view.confirmBtn);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_SET_PLAYER_NAME>().Length > names), "no CM_SET_PLAYER_NAME");
			Assert.Equal("Bubbles", server.ReceivedPackets<CM_SET_PLAYER_NAME>().Last().name);
			Assert.Equal("Bubbles", LobbyTopBarController.Instance.GetComponent<LobbyTopBarView>().playerNameText.text);
			Assert.False(popup.isPopupShown);
			Assert.True(ConfigService.Instance.GetConfigBool(ConfigNames.SETUP_PLAYER_NAME));
		}
	}
}
