using System;
using System.Linq;
using Assets.EatMe.Scripts;
using BranoVex.Network;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.FishBowl;
using EatMe.GameOver;
using EatMe.Lobby;
using EatMe.Lobby.Challenge;
using EatMe.Scripts;
using EatMe.Scripts.GameData;
using EatMe.Tournament;
using EatMe.UI.Lobby_2_0;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static EatMe.Tests.GameFixture;

namespace EatMe.Tests
{
	/// <summary>
	/// The challenge jobs through the game's own code as the lobby joins it, against the game server stand-in on
	/// loopback: the cards of the challenges the server announces, joining one, its battle, claiming its reward and
	/// its level-up popup.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class ChallengeTests : IDisposable
	{
		readonly GameFixture game;
		readonly GameServerStandIn server;

		public ChallengeTests(GameFixture game)
		{
			this.game = game;
			server = game.Server;
			Assert.True(game.RunUntil(() => game.InLobby), "not in the lobby");
		}

		public void Dispose()
		{
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
		}

		LobbyChallengePageView Page
		{
			get { return UnityEngine.Object.FindObjectOfType<LobbyChallengePageView>(); }
		}

		[Fact]
		public void AnnouncedChallengeShowsAsACardAndLightsTheBadge()
		{
			CanvasGroup badge = ControllerLobbyBottomBar.Instance.buttonChallenge.notification;
			LobbyController.Instance.ChangePageFromOutside(PageType.CHALLENGE);
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			Assert.Equal(0f, badge.alpha);

			Announce(Challenge(11, 2, progress: 1));
			Assert.True(game.RunUntil(() => badge.alpha == 1f), "no badge");

			ChallengeCardInfoView card = Card(11);
			Assert.Equal(0f, badge.alpha);
			Assert.Equal("2", Field<TMPro.TextMeshProUGUI>(card, "challengeLevelText").text);
			Assert.Equal("10", Field<TMPro.TextMeshProUGUI>(card, "challengeCostText").text);
			Assert.Equal("80", Field<TMPro.TextMeshProUGUI>(card, "challengeCoinsText").text);
			Assert.Equal("1 / 2", Field<TMPro.TextMeshProUGUI>(card, "challengeProgressBarText").text);
		}

		[Fact]
		public void JoiningNeedsEnoughShellsAndOpensTheChallengesInfo()
		{
			Announce(Challenge(12, 1));
			SetShells(5);
			ChallengeCardInfoView card = Card(12);
			int sent = server.ReceivedPackets<CM_CHALLENGE_START>().Length;

			// Too few shells: the message leads to the shell purchase (of the catalogue the server sends), and nothing goes out.
			if (Singleton<ServiceGameOver>.Instance.ShopItems == null)
				server.Send(new SM_PURCHASES_CONFIGURATION { purchaseConfiguration = new PurchaseConfigPacketData[0] });
			Assert.True(game.RunUntil(() => Singleton<ServiceGameOver>.Instance.ShopItems != null), "no catalogue");
			Click(Field<Button>(card, "joinButton"));
			GenericPopupController message = PopupController<GenericPopupController>.Instance;
			Assert.True(message.isVisible, "no not-enough message");
			Click(message.GetComponent<GenericPopupView>().ButtonsParent.GetComponentsInChildren<GenericButtonView>()[0].button);
			Assert.True(game.RunUntil(() => PopupController<ShellPurchasePopupController>.Instance.isPopupShown), "no shell purchase popup");
			PopupController<ShellPurchasePopupController>.Instance.Hide();
			Assert.Equal(sent, server.ReceivedPackets<CM_CHALLENGE_START>().Length);

			// Enough: CM_CHALLENGE_START, and the server's answer opens the info view with the challenge's lives and victories.
			SetShells(100);
			Click(Field<Button>(card, "joinButton"));
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_CHALLENGE_START>().Length > sent), "no CM_CHALLENGE_START");
			Assert.Equal(12, server.ReceivedPackets<CM_CHALLENGE_START>().Last().templateId);
			server.Send(new SM_CHALLENGE_UPDATE { templateId = 12, lvl = 1, usedLives = 0, progress = 0 });
			server.Send(new SM_CHALLENGE_START_RESPONSE { templateId = 12, response = ChallengeStartResponse.SUCCESS });
			Assert.True(game.RunUntil(() => Page.IsShowingChallengeInfo), "the info view did not open");
			ChallengeInfoView info = Page.GetChallengeInfoView();
			Assert.Equal(3, Field<LivesBarView>(info, "livesBarView").grid.GetComponentsInChildren<HeartIcon>(true).Length);
			Assert.Equal(2, Field<VictoriesBarView>(info, "victoriesBarView").grid.GetComponentsInChildren<BattleBoxIcon>(true).Length);
		}

		[Fact]
		public void StartingABattleFromTheInfoViewSendsTheFishSkinAndPlay()
		{
			Announce(Challenge(13, 1, progress: 0));
			Click(Field<Button>(Card(13), "continueButton"));
			Assert.True(Page.IsShowingChallengeInfo, "the info view did not open");
			int plays = server.ReceivedPackets<CM_PLAY_CHALLENGE>().Length;

			// The fish panel picks the selected fish at the end of the frame.
			ChallengesFishPanelView fishes = Page.GetChallengeInfoView().GetChallengesFishPanelView();
			PlayerLoop.RunFrame();
			// Another fish tapped, then the first one again: the first takes the pick back.
			TournamentFishItemView[] items = fishes.GetComponentsInChildren<TournamentFishItemView>();
			Click(items[1].itemButton);
			Click(items[0].itemButton);
			Click(Field<Button>(fishes, "startPlayButton"));
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_PLAY_CHALLENGE>().Length > plays), "no CM_PLAY_CHALLENGE");
			Assert.Equal(13, server.ReceivedPackets<CM_PLAY_CHALLENGE>().Last().templateId);
			Assert.Equal(0, server.ReceivedPackets<CM_SELECT_FISH>().Last().fishId);
			Assert.Equal(0, server.ReceivedPackets<CM_SELECT_SKIN>().Last().fishId);

			// The server's answer takes the program to the table; leave it as a player would.
			Assert.True(game.RunUntil(() => game.State == Calleza.Enums.GameState.TABLE), "no table");
			new MatchScene(game).LeaveMatch();
			Assert.True(game.RunUntil(() => !LoadingController.Instance.isLoading && LobbyController.Instance.IsLobbyShowing), "not back in the lobby");
		}

		[Fact]
		public void ClaimingAFinishedChallengeShowsItsRewardThenTheCards()
		{
			Announce(Challenge(14, 1, progress: 2));
			Click(Field<Button>(Card(14), "continueButton"));
			int claims = server.ReceivedPackets<CM_CHALLENGE_CLAIM>().Length;

			Assert.True(Field<GameObject>(Page.GetChallengeInfoView(), "claimButtonBackgroundGameObject").activeSelf, "no claim offered");
			Click(Field<Button>(Page.GetChallengeInfoView(), "claimButton"));
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_CHALLENGE_CLAIM>().Length > claims), "no CM_CHALLENGE_CLAIM");
			Assert.Equal(14, server.ReceivedPackets<CM_CHALLENGE_CLAIM>().Last().templateId);
			server.Send(new SM_CHALLENGE_CLAIM_RESPONSE
			{
				templateId = 14, response = ChallengeClaimResponse.SUCCESS,
				rewards = new[] { new FishBowlOpenReward { type = FishBowlRewardType.GOLD, value = 80 } }
			});
			Assert.True(game.RunUntil(() => PopupController<FishBowlRewardPopupController>.Instance.isVisible), "no reward popup");
			PopupController<FishBowlRewardPopupController>.Instance.Hide();
			Assert.False(Page.IsShowingChallengeInfo);
		}

		[Fact]
		public void ALevelUpQueuesItsPopup()
		{
			Announce(Challenge(15, 1));
			Announce(Challenge(15, 2));
			ChallengeLevelUpPopupController popup = PopupController<ChallengeLevelUpPopupController>.Instance;
			Assert.True(game.RunUntil(() => popup.isPopupShown), "no level-up popup");
			Assert.Equal("2", Field<TMPro.TextMeshProUGUI>(popup.GetComponent<ChallengeLevelUpPopupView>(), "afterLevelValue").text);
			popup.Hide();
		}

		/// <summary>
		/// A place challenge costing 10 shells, with three lives and two battles: 50 gold after the first, 80 after both.
		/// </summary>
		static SM_CHALLENGE_INFO Challenge(short id, sbyte level, sbyte progress = -1)
		{
			return new SM_CHALLENGE_INFO
			{
				templateId = id, lvl = level, usedLives = 0, progress = progress, icon = ChallengeIconType.FISHY_CHALLENGE_ICON,
				startPrice = 10, name = "Reef" + id, requiredFishId = -1, totalLives = 3, type = ChallengeType.PLACE, typeParameter = 1,
				enabled = true, reqGamesCnt = 0, iconWebUrl = "",
				rewards = new short[] { 0, 50, 80 }.Select(gold => new ChallengeStageRewards
				{
					rewards = new[] { new FishBowlReward { type = FishBowlRewardType.GOLD, min = gold, max = gold } }
				}).ToArray()
			};
		}

		void Announce(SM_CHALLENGE_INFO challenge)
		{
			server.Send(challenge);
			Assert.True(game.RunUntil(() => Singleton<ChallengeService>.Instance.GetChallengesData().Any(c => c.templateId == challenge.templateId
				&& c.lvl == challenge.lvl)), "challenge not received");
		}

		void SetShells(int shells)
		{
			server.Send(new SM_PREMIUM_CURRENCY_UPDATED { premiumCurrency = shells });
			Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.PremiumCurrency == shells), "shells not updated");
		}

		/// <summary>
		/// The challenge page, and the card it shows for that challenge.
		/// </summary>
		ChallengeCardInfoView Card(short id)
		{
			LobbyController.Instance.ChangePageFromOutside(PageType.CHALLENGE);
			ChallengeCardInfoView card = null;
			Assert.True(game.RunUntil(() => (card = Page.GetCardGrid().GetComponentsInChildren<ChallengeCardInfoView>(true)
				.FirstOrDefault(c => Field<SM_CHALLENGE_INFO>(c, "cardChallengeData").templateId == id)) != null), "no card for the challenge");
			return card;
		}
	}
}
