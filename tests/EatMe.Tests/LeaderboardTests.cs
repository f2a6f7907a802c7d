/*
 * Tests the lobby's leaderboard and tournament pages, the offline reward's final standings, and
 * profile popups by driving the real views. The tests change pages, tap buttons, read back the
 * CM_REQUEST_LEADERBOARD and other packets the loopback server received, and answer with boards
 * built by the helpers in the packets region. Answering wraps each action that may ask for a board
 * and replies to every board or clan request it caused. The constructor first clears a request
 * left open by an earlier test, and makes player 7, Nemo, the local player, whose entry Board
 * marks with that id.
 */
using System;
using System.Linq;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.FriendList;
using EatMe.GameData;
using EatMe.Leaderboard;
using EatMe.OfflineReward;
using EatMe.Profile;
using EatMe.Scripts.GameData;
using EatMe.UI.Lobby_2_0;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace EatMe.Tests
{
	/// <summary>
	/// Leaderboards, tournaments and profiles through the lobby's leaderboard page as the program builds it, against the
	/// game server stand-in on loopback. Every board request a test causes is answered, so the next one is not ignored.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class LeaderboardTests
	{
		/// <summary>
		/// Board gives MY_NAME's entry this id and every other entry 1000 plus its index, which is
		/// how the client tells the local player's row apart.
		/// </summary>
		const long ME = 7;
		const string MY_NAME = "Nemo";

		readonly GameFixture game;
		readonly GameServerStandIn server;

		public LeaderboardTests(GameFixture game)
		{
			this.game = game;
			server = game.Server;
			EnsureInLobby();
			if (GameDataContainer.PlayerData.PlayerId != ME)
			{
				server.Send("{\"packet\":\"SM_PLAYER_INFO\",\"playerId\":7,\"playerName\":\"Nemo\",\"playerStats\":{}}");
				Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.PlayerId == ME), "no player info");
			}
			// A board another job asked for and the stand-in never answered leaves the service waiting, and it
			// ignores new requests until then: the answer the server owes.
			bool loaded = false;
			// The handler is added only for this wait and removed right after, so it does not fire
			// during the tests. The TOTAL board sent here is the one ShowBoard expects to see
			// later.
			Action<SM_LEADERBOARD> onLoaded = board => loaded = true;
			Singleton<LeaderboardService>.Instance.OnLeaderboardLoadedEvent += onLoaded;
			server.Send(Board(ClientLeaderboardType.TOTAL, 0, 0, "Alice", 900, "Bob", 500, MY_NAME, 120));
			Assert.True(game.RunUntil(() => loaded), "no board");
			Singleton<LeaderboardService>.Instance.OnLeaderboardLoadedEvent -= onLoaded;
		}

		[Fact]
		public void LeaderboardPageRequestsTheBoardAndShowsItsRowsAndMyRank()
		{
			// The board is shown first, the page is then left, and it is reopened. Reopening must
			// send a new request even though a board was already loaded.
			ShowBoard();
			int requests = Requests();
			ShowPage(PageType.BATTLE);

			ShowPage(PageType.LEADERBOARD);

			Assert.True(game.RunUntil(() => Requests() > requests), "no CM_REQUEST_LEADERBOARD");
			CM_REQUEST_LEADERBOARD request = server.ReceivedPackets<CM_REQUEST_LEADERBOARD>().Last();
			// Group 0 holds the regular boards. The ranking id is the ClientLeaderboardType cast
			// to sbyte, and it is TOTAL when the page opens.
			Assert.Equal(0, request.groupId);
			Assert.Equal((sbyte)ClientLeaderboardType.TOTAL, request.rankingId);
			server.Send(Board(ClientLeaderboardType.TOTAL, 0, 0, "Zed", 990, "Alice", 910, MY_NAME, 120));
			Assert.True(game.RunUntil(() => RowNames().SequenceEqual(new[] { "Zed", "Alice", MY_NAME })), "rows not filled");
			Assert.Equal(new[] { "990", "910", "120" }, Rows().Select(r => r.trophyText.text));
			// Ranks are the row positions 1 to 3, and the trophy column shows the points as sent.
			Assert.Equal(new[] { "1", "2", "3" }, Rows().Select(r => r.rankText.text));
			// The bottom dock repeats the local player's row. currentPlayerPosition is 2 (counting
			// from 0), found by id in Board, and is shown as rank 3.
			var dock = View.rankPanel.bottomPlayerDock.GetComponentInChildren<LobbyLeaderboardRankItemView>();
			Assert.Equal("3", dock.rankText.text);
			Assert.Equal(MY_NAME, dock.nameText.text);
		}

		[Fact]
		public void WeeklyAndDailyAskAgainOnlyWhenTheCachedBoardIsStale()
		{
			ShowBoard();
			// An hour from now in epoch milliseconds, used as the weekly board's refresh time.
			long inAnHour = DateUtil.CurrentEpocTimeMillis() + 3600 * 1000;

			int requests = Requests();
			Click(View.buttonPanelView.weeklyBtn.button);
			Assert.True(game.RunUntil(() => Requests() > requests), "weekly not requested");
			Assert.Equal((sbyte)ClientLeaderboardType.WEEKLY, server.ReceivedPackets<CM_REQUEST_LEADERBOARD>().Last().rankingId);
			// The weekly board gets a refresh time an hour away. The daily board gets 0, so by the
			// later tap it already counts as stale.
			server.Send(Board(ClientLeaderboardType.WEEKLY, 0, inAnHour, "Weekly", 50));
			Assert.True(game.RunUntil(() => RowNames().SequenceEqual(new[] { "Weekly" })), "weekly not shown");

			requests = Requests();
			Click(View.buttonPanelView.dailyBtn.button);
			Assert.True(game.RunUntil(() => Requests() > requests), "daily not requested");
			Assert.Equal((sbyte)ClientLeaderboardType.DAILY, server.ReceivedPackets<CM_REQUEST_LEADERBOARD>().Last().rankingId);
			server.Send(Board(ClientLeaderboardType.DAILY, 0, 0, "Daily", 5));
			Assert.True(game.RunUntil(() => RowNames().SequenceEqual(new[] { "Daily" })), "daily not shown");

			// The weekly board is still fresh: shown again from the cache, nothing asked.
			requests = Requests();
			// The cached weekly rows appear again. Running 0.3 s of frames with a never-true
			// condition only waits, giving any request time to arrive, and none may arrive.
			Click(View.buttonPanelView.weeklyBtn.button);
			Assert.True(game.RunUntil(() => RowNames().SequenceEqual(new[] { "Weekly" })), "cached weekly not shown");
			game.RunUntil(() => false, 0.3f);
			Assert.Equal(requests, Requests());

			// The daily board's refresh time has passed: asked again.
			Click(View.buttonPanelView.dailyBtn.button);
			// The daily board is asked for again. Trophies of 6 instead of 5 then prove the rows
			// come from the new answer and not from the cache.
			Assert.True(game.RunUntil(() => Requests() > requests), "stale daily not requested again");
			server.Send(Board(ClientLeaderboardType.DAILY, 0, 0, "Daily", 6));
			Assert.True(game.RunUntil(() => Rows().Select(r => r.trophyText.text).SequenceEqual(new[] { "6" })), "new daily not shown");
		}

		[Fact]
		public void AnExpiredAnswerDoesNotHoldUpTheNextRequest()
		{
			ShowBoard();
			int requests = Requests();
			Click(View.buttonPanelView.dailyBtn.button);
			Assert.True(game.RunUntil(() => Requests() > requests), "daily not requested");
			var expired = Board(ClientLeaderboardType.DAILY, 0, 0, "Old", 5);
			// A reset time an hour in the past makes this answer expired on arrival. The next tap
			// must still send a request, so the expired answer cannot leave the service waiting.
			expired.resetTime = DateUtil.CurrentEpocTimeMillis() - 3600 * 1000;
			server.Send(expired);
			game.RunUntil(() => false, 0.3f);

			requests = Requests();
			Click(View.buttonPanelView.dailyBtn.button);
			Assert.True(game.RunUntil(() => Requests() > requests), "daily not requested again");
			server.Send(Board(ClientLeaderboardType.DAILY, 0, 0, "Daily", 6));
			Assert.True(game.RunUntil(() => RowNames().SequenceEqual(new[] { "Daily" })), "daily not shown");
		}

		[Fact]
		public void FriendsBoardIsBuiltFromTheFriendList()
		{
			ShowBoard();
			// Pal's firstPacket list gives the friends board one entry besides the local player.
			server.Send(new SM_FRIEND_INFO
			{
				firstPacket = true,
				friendsList = new[] { new FriendPD { id = 77, displayName = "Pal", facebookId = "fb77", trophies = 300 } },
			});
			Assert.True(game.RunUntil(() => FriendService.Instance.GetFriends().Any(f => f.PlayerId == 77)), "friend not listed");
			try
			{
				int requests = Requests();
				Click(View.buttonPanelView.friendBtn.button);

				// The friends board is the friend list plus the local player, built without a
				// request, so requests must not change.
				int count = FriendService.Instance.GetFriends().Length + 1;
				Assert.True(game.RunUntil(() => Rows().Length == count && RowNames().Contains("Pal")), "friends board not shown");
				var names = RowNames().ToList();
				// The rows are ordered by trophies, and Pal must come before the local player.
				Assert.True(names.IndexOf("Pal") < names.IndexOf(MY_NAME), "not sorted by trophies");
				Assert.Equal("300", Rows()[names.IndexOf("Pal")].trophyText.text);
				Assert.Equal(requests, Requests());
			}
			finally
			{
				// Removed in finally, so a failed assert does not leave Pal in the friend list for
				// other tests.
				server.Send(new SM_REMOVE_FRIEND { removedFriendId = 77 });
				game.RunUntil(() => !FriendService.Instance.GetFriends().Any(f => f.PlayerId == 77), 3);
			}
		}

		[Fact]
		public void ClansToggleShowsTheClanRankings()
		{
			ShowBoard();
			int requests = server.ReceivedPackets<CM_REQUEST_CLAN_RANKINGS>().Length;

			Click(RankToggle("clansButton").button);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_REQUEST_CLAN_RANKINGS>().Length > requests), "no CM_REQUEST_CLAN_RANKINGS");
			// The clan request carries the current ranking tab, which is TOTAL after ShowBoard's
			// Global tap.
			Assert.Equal((sbyte)ClientLeaderboardType.TOTAL, server.ReceivedPackets<CM_REQUEST_CLAN_RANKINGS>().Last().rankingId);
			server.Send(new SM_CLAN_RANKING
			{
				rankingId = (sbyte)ClientLeaderboardType.TOTAL,
				topClans = new[]
				{
					new ClanRankingsEntry { clanId = 1, clanName = "Sharks", points = 7000 },
					new ClanRankingsEntry { clanId = 2, clanName = "Minnows", points = 90 },
				},
			});
			Assert.True(game.RunUntil(() => RowNames().SequenceEqual(new[] { "Sharks", "Minnows" })), "clan rows not shown");
			Assert.Equal(new[] { "7000", "90" }, Rows().Select(r => r.trophyText.text));
			// The Clans toggle stays the active one once its rows are shown.
			Assert.True(RankToggle("clansButton").IsActive);
		}

		[Fact]
		public void ExpiredBoardGoesToTheFinalStandingsOfTheOfflineReward()
		{
			var popup = PopupController<OfflineRewardPopupController>.Instance;
			var view = popup.GetComponent<OfflineRewardPopupView>();
			int requests = Requests();

			// A TROPHIES_LEADERBOARD offline reward makes the client show the popup and request
			// the weekly board for the period in its second argument, 55.
			server.Send(new SM_OFFLINE_REWARD { id = 43, rewardType = OfflineRewardType.TROPHIES_LEADERBOARD, args = new[] { "1", "55" }, reward = Template(100) });

			Assert.True(game.RunUntil(() => Requests() > requests && popup.isVisible), "no offline reward or no request");
			CM_REQUEST_LEADERBOARD request = server.ReceivedPackets<CM_REQUEST_LEADERBOARD>().Last();
			Assert.Equal(55, request.periodId);
			Assert.Equal((sbyte)ClientLeaderboardType.WEEKLY, request.rankingId);
			long anHourAgo = DateUtil.CurrentEpocTimeMillis() - 3600 * 1000;
			// Alice has 90 and the local player 80, so the popup message shows the final rank, 2.
			var finalBoard = Board(ClientLeaderboardType.WEEKLY, 0, 0, "Alice", 90, MY_NAME, 80);
			finalBoard.resetTime = anHourAgo;
			server.Send(finalBoard);
			Assert.True(game.RunUntil(() => view.messageText.text == "2"), "my final rank not shown");

			Click(view.leaderboardButton);
			// requests + 1 counts the popup's own request, so the standings tap must send one
			// more.
			Assert.True(game.RunUntil(() => Requests() > requests + 1), "standings not requested");
			server.Send(finalBoard);
			// The standings list one line per entry, in the form rank, name and points.
			Assert.True(game.RunUntil(() => view.leaderboardText.text == "1. Alice 90\n2. " + MY_NAME + " 80"), "standings not shown");

			Click(view.claimButton);
			// Claiming closes the offline reward popup.
			Assert.False(popup.isPopupShown);
		}

		[Fact]
		public void TournamentJoinRegistersAndTheBoardShowsStarsTierAndSeasonEnd()
		{
			// Not registered, so the join panel is fully visible and opening the page asks for no
			// board.
			Register(false);
			int requests = Requests();
			ShowPage(PageType.TOURNAMENT);

			Assert.Equal(1, View.tournamentJoinPanelView.canvasGroup.alpha);
			// The season ends in two days and ten hours: the day's part is left to register.
			Assert.Equal("9h 59m", View.tournamentJoinPanelView.clockView.clockText.text);
			Assert.Equal(requests, Requests());

			Click(View.tournamentJoinPanelView.joinButton);
			Assert.True(game.RunUntil(() => Requests() > requests), "no registration");
			// Group 1 is the tournament board, and the join tap requests it.
			Assert.Equal(1, server.ReceivedPackets<CM_REQUEST_LEADERBOARD>().Last().groupId);
			// The server then confirms registration and sends the board with the local player in
			// second place.
			Register(true);
			server.Send(TournamentBoard(1));

			Assert.True(game.RunUntil(() => RowNames().SequenceEqual(new[] { "Ace", MY_NAME, "Cod" })), "tournament board not shown");
			Assert.Equal(0, View.tournamentJoinPanelView.canvasGroup.alpha);
			Assert.Equal(1, View.tournamentFishPanelView.canvasGroup.alpha);
			// 7 stars: five a tier, so the second tier.
			Assert.Equal("tournament_tier_SILVER", View.tournamentFishPanelView.tierTitle.text);
			// The top bar shows currentPlayerPoints, 640, which TournamentBoard sets.
			Assert.Equal("640", View.tournamentTopbarView.trophyText.text);
			// Ace's specialState of 3 gives the first row its stars view.
			Assert.True(Rows()[0].starsView.gameObject.activeSelf);
		}

		[Fact]
		public void TournamentBoardShowsHowFarIMovedUp()
		{
			// ShowTournament loads the board with the local player in second place.
			ShowTournament();
			var dock = View.rankPanel.bottomPlayerDock.GetComponentInChildren<LobbyLeaderboardRankItemView>();

			// The new board puts the local player first, so the dock shows a rise of 1 place (2 to
			// 1) with the arrow.
			server.Send(TournamentBoard(0));

			Assert.True(game.RunUntil(() => RowNames().First() == MY_NAME), "new board not shown");
			Assert.Equal("1", dock.rankDiffView.rankDiffText.text);
			Assert.True(dock.rankDiffView.arrowIcon.gameObject.activeSelf);
		}

		[Fact]
		public void PrizeToggleShowsTheRewardsOfThePlayersTier()
		{
			// Prizes for tier 1 and tier 2. The local player's 7 stars place it in tier 2, so the
			// panel must show 200, 150 and 120 for places 1 to 3 and a row "4 - 20", and none of
			// tier 1's +10.
			server.Send(new SM_LEADERBOARDS_REWARDS
			{
				rewards = new[]
				{
					Prize(1, 1, 1, 100), Prize(1, 2, 10, 10),
					Prize(2, 1, 1, 200), Prize(2, 2, 2, 150), Prize(2, 3, 3, 120), Prize(2, 4, 20, 20),
				},
			});
			ShowTournament();

			Click(View.switchPrizeBtn.button);

			var panel = View.rewardPanel;
			Assert.Equal(1, panel.canvasGroup.alpha);
			Assert.Equal(new[] { "1", "2", "3" }, panel.top3rewardViews.Select(v => v.rankText.text));
			Assert.Equal(new[] { "+200", "+150", "+120" }, panel.top3rewardViews.Select(v => v.rewardView.RewardAmount.text));
			// The ranges after the top three fill in later, so this row is waited for.
			Assert.True(game.RunUntil(() => RewardRows(panel).Any(i => i.rankText.text == "4 - 20")), "rest of the rewards not listed");
			Assert.DoesNotContain(RewardRows(panel), i => i.rewardView.RewardAmount.text == "+10");
		}

		[Fact]
		public void BattleSendsTheFishAndPlayTournamentAndBattleNowPaysWithATicket()
		{
			ShowTournament();
			var panel = View.tournamentFishPanelView;

			int plays = server.ReceivedPackets<CM_PLAY_TOURNAMENT>().Length;
			Click(panel.battleBtn);
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_PLAY_TOURNAMENT>().Length > plays), "no CM_PLAY_TOURNAMENT");
			// The battle tap sends the selected fish, id 0, and a tournament play that does not
			// pay with a ticket.
			Assert.Equal(0, server.ReceivedPackets<CM_SELECT_FISH>().Last().fishId);
			Assert.False(server.ReceivedPackets<CM_PLAY_TOURNAMENT>().Last().payWithTicket);
			LeaveTheTable();

			// My fish cools down after a battle; with a ticket, battle-now plays it at once.
			long inAnHour = DateUtil.CurrentEpocTimeMillis() + 3600 * 1000;
			// A tournament cooldown an hour away, sent as raw JSON, hides the battle button. Two
			// tickets then make battle-now available, and it pays with a ticket.
			server.Send("{\"packet\":\"SM_FISH_INFO_UPDATE\",\"fishId\":0,\"tournamentCooldownTimestamp\":" + inAnHour + "}");
			server.Send(new SM_ITEM_INFO { templateId = PlayerData.TICKET_ITEM_ID, amount = 2 });
			try
			{
				Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.TicketCount == 2), "no ticket");
				ShowTournament();
				Assert.False(panel.battleBtn.gameObject.activeSelf);
				Click(panel.battleNowBtn);
				Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_PLAY_TOURNAMENT>().Length > plays + 1), "no battle-now CM_PLAY_TOURNAMENT");
				Assert.True(server.ReceivedPackets<CM_PLAY_TOURNAMENT>().Last().payWithTicket);
				LeaveTheTable();
			}
			finally
			{
				// The cooldown and tickets are reset in finally, so later tests find the fish
				// ready and no tickets.
				server.Send("{\"packet\":\"SM_FISH_INFO_UPDATE\",\"fishId\":0,\"tournamentCooldownTimestamp\":0}");
				server.Send(new SM_ITEM_INFO { templateId = PlayerData.TICKET_ITEM_ID, amount = 0 });
				game.RunUntil(() => GameDataContainer.PlayerData.TicketCount == 0, 3);
			}
		}

		[Fact]
		public void PlayTournamentFailedShowsItsMessage()
		{
			var generic = PopupController<GenericPopupController>.Instance;

			// An empty failure packet shows the generic popup with the tournament failure title
			// and message. Its first button closes it and leaves no loading screen.
			server.Send(new SM_PLAY_TOURNAMENT_FAILED());

			Assert.True(game.RunUntil(() => generic.isVisible), "no failure message");
			var view = generic.GetComponent<GenericPopupView>();
			Assert.Equal("tournament_failed_title", view.titleText.text);
			Assert.Equal("tournament_failed_msg", view.msgText.text);
			Click(view.ButtonsParent.GetComponentsInChildren<GenericButtonView>(true)[0].button);
			Assert.False(generic.isPopupShown);
			Assert.False(LoadingController.Instance.isLoading);
		}

		[Fact]
		public void TappingARowOpensThatPlayersProfile()
		{
			ShowBoard();
			var popup = PopupController<ProfilePopupController>.Instance;
			int requests = server.ReceivedPackets<CM_PROFILE_REQUEST>().Length;

			// Alice is Board's first entry, so her id is 1000. The id is read back from the
			// request rather than assumed.
			Click(Rows().First(r => r.nameText.text == "Alice").rankItemBtn);

			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_PROFILE_REQUEST>().Length > requests), "no CM_PROFILE_REQUEST");
			long aliceId = server.ReceivedPackets<CM_PROFILE_REQUEST>().Last().uniqueId;
			// collectedFishes has two entries, so the collected count shows 2. The edit button
			// stays hidden on another player's profile.
			server.Send(Profile(aliceId, "Alice", 900));
			Assert.True(game.RunUntil(() => popup.isVisible), "no profile popup");
			var view = popup.GetComponent<ProfilePopupView>();
			Assert.Equal("Alice", view.nameText.text);
			Assert.Equal("900", view.trophiesText.text);
			Assert.Equal("2", view.collectedFishText.text);
			Assert.False(view.editButton.gameObject.activeSelf);

			Click(view.closeButton);
			Assert.False(popup.isPopupShown);
		}

		[Fact]
		public void MyOwnProfileLetsMeEditMyName()
		{
			ShowBoard();
			var popup = PopupController<ProfilePopupController>.Instance;
			int requests = server.ReceivedPackets<CM_PROFILE_REQUEST>().Length;
			Click(Rows().First(r => r.nameText.text == MY_NAME).rankItemBtn);
			// Skip(requests) keeps an earlier request for id 7 from satisfying the wait.
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_PROFILE_REQUEST>().Skip(requests).Any(p => p.uniqueId == ME)), "no CM_PROFILE_REQUEST");
			server.Send(Profile(ME, MY_NAME, 120));
			Assert.True(game.RunUntil(() => popup.isVisible), "no profile popup");
			var view = popup.GetComponent<ProfilePopupView>();
			try
			{
				Click(view.editButton);
				Assert.True(view.nameEditPanel.activeSelf);
				Assert.Equal(MY_NAME, view.nameInputField.text);
				view.nameInputField.text = "Dory";
				// By the time CM_SET_PLAYER_NAME with Dory reaches the server, the stored name and
				// the label already read Dory and the edit panel has closed.
				Click(view.submitNameButton);

				Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_SET_PLAYER_NAME>().Any(p => p.name == "Dory")), "no CM_SET_PLAYER_NAME");
				Assert.Equal("Dory", GameDataContainer.PlayerData.Name);
				Assert.Equal("Dory", view.nameText.text);
				Assert.False(view.nameEditPanel.activeSelf);
				Click(view.closeButton);
			}
			finally
			{
				// Sets MY_NAME back in finally, so later tests find their Nemo rows even if an
				// assert failed.
				Singleton<PlayerGameDataService>.Instance.SetName(MY_NAME);
			}
		}

		[Fact]
		public void NameEditIsRefusedOutsideTheLobby()
		{
			var popup = PopupController<ProfilePopupController>.Instance;
			int names = server.ReceivedPackets<CM_SET_PLAYER_NAME>().Length;

			// From the game-over screen: my profile, but no editing.
			Singleton<ProfileService>.Instance.RequestProfilePopupInfo(ME);
			// The profile popup is opened by RequestProfilePopupInfo directly, not by tapping a
			// leaderboard row.
			server.Send(Profile(ME, MY_NAME, 120));
			Assert.True(game.RunUntil(() => popup.isVisible), "no profile popup");
			var view = popup.GetComponent<ProfilePopupView>();
			// Edit, submit and close are all tapped, but the edit panel never opens. After 0.3 s
			// no CM_SET_PLAYER_NAME has been sent and the name is unchanged.
			Click(view.editButton);
			Assert.False(view.nameEditPanel.activeSelf);
			view.nameInputField.text = "Other";
			Click(view.submitNameButton);
			Click(view.closeButton);

			game.RunUntil(() => false, 0.3f);
			Assert.Equal(names, server.ReceivedPackets<CM_SET_PLAYER_NAME>().Length);
			Assert.Equal(MY_NAME, GameDataContainer.PlayerData.Name);
		}

		[Fact]
		public void MissingProfileReachesTheFailurePath()
		{
			SM_PROFILE_RESPONSE found = null;
			SM_PROFILE_NOT_EXIST_RESPONSE missing = null;

			// The second argument receives a found profile and the third a missing one. Only the
			// third may be called for 999.
			Singleton<ProfileService>.Instance.RequestProfileInfo(999, p => found = p, p => missing = p);
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_PROFILE_REQUEST>().Any(p => p.uniqueId == 999)), "no CM_PROFILE_REQUEST");
			server.Send(new SM_PROFILE_NOT_EXIST_RESPONSE { uniqueId = 999 });

			Assert.True(game.RunUntil(() => missing != null), "failure callback not called");
			Assert.Equal(999, missing.uniqueId);
			Assert.Null(found);
		}

		#region scene

		static LobbyLeaderboardView View
		{
			// Looked up afresh on each use through the active LobbyTrophyController, so no view is
			// kept across page changes.
			get { return UnityEngine.Object.FindObjectOfType<LobbyTrophyController>().leaderboardView; }
		}

		static LobbyLeaderboardRankItemView[] Rows()
		{
			// GetComponentsInChildren without an argument skips inactive rows.
			return View.rankPanel.grid.GetComponentsInChildren<LobbyLeaderboardRankItemView>();
		}

		static string[] RowNames()
		{
			return Rows().Select(r => r.nameText.text).ToArray();
		}

		static LobbyLeaderboardRewardItemView[] RewardRows(LobbyLeaderboardRewardPanelView panel)
		{
			return panel.grid.GetComponentsInChildren<LobbyLeaderboardRewardItemView>();
		}

		/// <summary>
		/// The rank panel's Individuals or Clans toggle (private serialized fields), by its object's name.
		/// </summary>
		static ToggleButton RankToggle(string name)
		{
			// Transform.Find with a plain name only searches the rank panel's direct children.
			return View.rankPanel.transform.Find(name).GetComponent<ToggleButton>();
		}

		int Requests()
		{
			// Counts every board request since the server started. The tests compare counts taken
			// before and after an action.
			return server.ReceivedPackets<CM_REQUEST_LEADERBOARD>().Length;
		}

		void ShowPage(PageType page)
		{
			LobbyController.Instance.ChangePageFromOutside(page);
			// Runs one frame, so the page is switched and any request it sends goes out before the
			// test goes on.
			PlayerLoop.RunFrame();
		}

		/// <summary>
		/// A tap: only an active, interactable button reacts.
		/// </summary>
		void Click(Button button)
		{
			GameFixture.Click(button);
			// One frame after the tap lets its handlers run before the next check.
			PlayerLoop.RunFrame();
		}

		/// <summary>
		/// The leaderboard page on the global individual board (Alice, Bob, me): the page, then the Individuals
		/// toggle and the Global tab, each request answered.
		/// </summary>
		void ShowBoard()
		{
			// Rebuilds the board the constructor sent, answering each step in turn.
			// OnPointerClick(null) taps without the active and interactable check that Click
			// makes.
			Answering(() => ShowPage(PageType.LEADERBOARD));
			Answering(() => RankToggle("individualsButton").button.OnPointerClick(null));
			Answering(() => View.buttonPanelView.globalBtn.button.OnPointerClick(null));
			Assert.True(game.RunUntil(() => RowNames().SequenceEqual(new[] { "Alice", "Bob", MY_NAME })), "board not shown");
		}

		/// <summary>
		/// The tournament page of a registered player, with the tournament board (asked or cached).
		/// </summary>
		void ShowTournament()
		{
			Register(true);
			Answering(() => ShowPage(PageType.TOURNAMENT));
			// Three rows, one of them Ace, come from TournamentBoard, whether asked for or cached.
			Assert.True(game.RunUntil(() => Rows().Length == 3 && RowNames().Contains("Ace")), "tournament board not shown");
			// The fish panel selects the player's fish at the end of a frame.
			game.RunUntil(() => false, 0.2f);
		}

		/// <summary>
		/// Runs the action and answers the board or clan requests it sends: a tournament board for group 1,
		/// otherwise the asked board (Alice, Bob, me; no refresh time, so asked again next time) or an empty
		/// clan ranking.
		/// </summary>
		void Answering(Action action)
		{
			// The counts are taken before the action, so only the requests it causes get answers.
			// The wait ends at the first new request of either kind, or after 0.5 s.
			int boards = Requests();
			int clans = server.ReceivedPackets<CM_REQUEST_CLAN_RANKINGS>().Length;
			action();
			game.RunUntil(() => Requests() > boards || server.ReceivedPackets<CM_REQUEST_CLAN_RANKINGS>().Length > clans, 0.5f);
			// Every new board request is answered, not only the first, so no request stays open
			// for the service to wait on.
			foreach (var request in server.ReceivedPackets<CM_REQUEST_LEADERBOARD>().Skip(boards))
			{
				server.Send(request.groupId == 1 ? TournamentBoard(1) : Board((ClientLeaderboardType)request.rankingId, 0, 0, "Alice", 900, "Bob", 500, MY_NAME, 120));
			}
			foreach (var request in server.ReceivedPackets<CM_REQUEST_CLAN_RANKINGS>().Skip(clans))
			{
				server.Send(new SM_CLAN_RANKING { rankingId = request.rankingId, topClans = new ClanRankingsEntry[0] });
			}
			// Waits another 0.2 s for the answers to arrive and be shown.
			game.RunUntil(() => false, 0.2f);
		}

		/// <summary>
		/// SM_TOURNAMENT_INFO: registered or not, 7 stars, the season ending in two days and ten hours.
		/// </summary>
		void Register(bool registered)
		{
			// (2 × 24 + 10) hours is 58 hours, or 208,800,000 ms after the current time.
			long seasonEnd = DateUtil.CurrentEpocTimeMillis() + (2 * 24 + 10) * 3600 * 1000L;
			server.Send(new SM_TOURNAMENT_INFO { registered = registered, awards = 7, tournamentSeasonEndTimestamp = seasonEnd });
			// Waits until the service holds this exact end time, which shows that this packet was
			// handled and not an earlier one.
			Assert.True(game.RunUntil(() => Singleton<LeaderboardService>.Instance.SeasonEndTime == DateUtil.GetDateTime(seasonEnd)), "no SM_TOURNAMENT_INFO");
		}

		/// <summary>
		/// The stand-in answers a play request with a table; the table closing brings the lobby back.
		/// </summary>
		void LeaveTheTable()
		{
			Assert.True(game.RunUntil(() => game.State == Calleza.Enums.GameState.TABLE), "not at the table");
			// The END_OF_HANDLING close of the table connection sends the client back to the
			// lobby, which EnsureInLobby then waits for.
			server.Send(new SM_TABLE_CONNECTION_CLOSED { reason = ConnectionCloseReason.END_OF_HANDLING }, "table");
			EnsureInLobby();
		}

		void EnsureInLobby()
		{
			// A lobby that has finished loading and is on a page, the state in which its buttons
			// respond.
			Assert.True(game.RunUntil(() => game.State == Calleza.Enums.GameState.LOBBY && !LoadingController.Instance.isLoading
				&& LobbyController.Instance.currentPage != PageType.NONE), "not in the lobby");
		}

		#endregion

		#region packets

		/// <summary>
		/// A board of (name, points) pairs, best first; MY_NAME is the local player.
		/// </summary>
		static SM_LEADERBOARD Board(ClientLeaderboardType type, sbyte groupId, long refreshTime, params object[] namesAndPoints)
		{
			// Takes names and points in pairs. With an odd count, integer division drops the last
			// name.
			var entries = new LeaderboardEntry[namesAndPoints.Length / 2];
			for (int i = 0; i < entries.Length; i++)
			{
				string name = (string)namesAndPoints[2 * i];
				// Other players get ids of 1000 plus their index: a first Alice is 1000 and a
				// second Bob is 1001.
				entries[i] = new LeaderboardEntry
				{
					playerId = name == MY_NAME ? ME : 1000 + i,
					displayName = name,
					facebookId = "",
					points = Convert.ToInt64(namesAndPoints[2 * i + 1]),
				};
			}
			// rankingId carries the type only for group 0, and tournament boards (group 1) send 0.
			// Non-TOTAL boards reset an hour from now. currentPlayerPosition is the local player's
			// index, or -1 when the player is absent.
			return new SM_LEADERBOARD
			{
				groupId = groupId,
				rankingId = groupId == 0 ? (sbyte)type : (sbyte)0,
				topPlayers = entries,
				refreshTime = refreshTime,
				resetTime = type == ClientLeaderboardType.TOTAL ? 0 : DateUtil.CurrentEpocTimeMillis() + 3600 * 1000,
				currentPlayerPosition = Array.FindIndex(entries, e => e.playerId == ME),
			};
		}

		/// <summary>
		/// The tournament board: Ace (3 stars), me and Cod, with me at the given place (0 first).
		/// </summary>
		static SM_LEADERBOARD TournamentBoard(int myPlace)
		{
			var others = new object[] { "Ace", 900, "Cod", 10 }.ToList();
			// The local player goes in at index 2 × myPlace: place 0 puts it before Ace, and place
			// 1 between Ace and Cod.
			others.InsertRange(2 * myPlace, new object[] { MY_NAME, 640 });
			// A TOURAMENT board in group 1 with no refresh time.
			var board = Board(ClientLeaderboardType.TOURAMENT, 1, 0, others.ToArray());
			board.topPlayers.First(e => e.displayName == "Ace").specialState = 3;
			// currentPlayerPoints is what the tournament top bar shows.
			board.currentPlayerPoints = 640;
			return board;
		}

		static SM_PROFILE_RESPONSE Profile(long id, string name, int trophies)
		{
			// Two collected fish and twelve games played. The trophies go into the stats.
			return new SM_PROFILE_RESPONSE
			{
				publicInfo = new EMPublicPlayerInfoPD { uniqueId = id, displayName = name, facebookId = "", collectedFishes = new sbyte[] { 0, 1 } },
				stats = new EatMePlayerStatsPD { trophies = trophies, gamesPlayed = 12 },
			};
		}

		static FishBowlTemplate Template(short gold)
		{
			// min and max are equal, so the reward is exactly the given gold.
			return new FishBowlTemplate { rewards = new[] { new FishBowlReward { type = FishBowlRewardType.GOLD, min = gold, max = gold } } };
		}

		/// <summary>
		/// A tournament reward (group 1) of the given tier for places from..to.
		/// </summary>
		static LeaderboardRewardInfo Prize(sbyte tier, int from, int to, short gold)
		{
			// Group 1 with rankingType 0, the tournament rewards. The prize panel shows the ones
			// for the player's tier.
			return new LeaderboardRewardInfo { groupId = 1, rankingType = 0, tier = tier, posStart = from, posEnd = to, reward = Template(gold) };
		}

		#endregion
	}
}
