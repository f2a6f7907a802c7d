/*
 * Tests friends, gifts and playing together end to end. Each test pushes server packets from the
 * loopback server, runs frames until the friends page reflects them, taps buttons the way a player
 * does, and then checks which client packets the server received. The constructor waits for the
 * lobby and a connected master server, and makes player 7 the local player. Dispose sends
 * SM_REMOVE_FRIEND for every friend and returns the lobby to the battle page, so each test starts
 * with an empty friend list. The helpers build friend records, open the page and find rows by
 * their shown name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.EatMe.Scripts.FriendList;
using Assets.EatMe.Scripts.PlayingTogether;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.FishBowl;
using EatMe.FriendList;
using EatMe.GameOver;
using EatMe.Profile;
using EatMe.Scripts.GameData;
using EatMe.UI.Lobby;
using EatMe.UI.Lobby_2_0;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static EatMe.Tests.GameFixture;

namespace EatMe.Tests
{
	/// <summary>
	/// Friends, gifts and playing together through the game's own classes: the friends page as the lobby opens it,
	/// its rows and popups as the program loads them, against the game server stand-in on loopback.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class FriendsTests : IDisposable
	{
		/// <summary>
		/// The local player's id. The post-battle test changes it during the match and sets it back
		/// to this value before it ends.
		/// </summary>
		const long ME = 7;

		readonly GameFixture game;
		readonly GameServerStandIn server;

		public FriendsTests(GameFixture game)
		{
			this.game = game;
			server = game.Server;
			// Runs one frame first, so that work queued by the previous test is done before the
			// lobby is checked.
			PlayerLoop.RunFrame();
			Assert.True(game.RunUntil(() => game.State == Calleza.Enums.GameState.LOBBY && Server.INSTANCE.IsMasterConnected()), "not in the lobby");
			// The player info is resent only when an earlier test left a different player id.
			if (GameDataContainer.PlayerData.PlayerId != ME)
			{
				server.Send("{\"packet\":\"SM_PLAYER_INFO\",\"playerId\":7,\"playerName\":\"Nemo\",\"playerStats\":{}}");
				Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.PlayerId == ME), "no player info");
			}
		}

		/// <summary>
		/// The friends the tests added leave, and the lobby is back on its start page.
		/// </summary>
		public void Dispose()
		{
			// Friends are removed through the server packet, so FriendService and the page update
			// through the same handlers they use in play.
			foreach (FriendData friend in FriendService.Instance.GetFriends())
				server.Send(new SM_REMOVE_FRIEND { removedFriendId = friend.PlayerId });
			// Not asserted: Dispose waits at most RunUntil's default ten seconds.
			game.RunUntil(() => FriendService.Instance.FriendsCount == 0);
			// Returns to the battle page, so the next OpenFriendsPage is a real page change.
			LobbyController.Instance.ChangePageFromOutside(PageType.BATTLE);
			PlayerLoop.RunFrame();
		}

		#region Helpers

		static FriendPD Friend(long id, string name, bool online)
		{
			// Has an empty social-network id, and -1 for gameEndSecLeft and pwfHostId. The join
			// tests show that such a friend has no join button until a PWF state update names it
			// as host.
			return new FriendPD { id = id, displayName = name, facebookId = string.Empty, online = online, gameEndSecLeft = -1, pwfHostId = -1 };
		}

		/// <summary>The friends page shown, as the bottom bar opens it.</summary>
		static LobbyFriendsView OpenFriendsPage()
		{
			LobbyController.Instance.ChangePageFromOutside(PageType.FRIENDS);
			// FindObjectOfType only returns active objects, so null here means the page did not
			// come up.
			LobbyFriendsView view = UnityEngine.Object.FindObjectOfType<LobbyFriendsView>();
			Assert.NotNull(view);
			return view;
		}

		/// <summary>The shown rows of the page's friend list.</summary>
		static List<FriendDataView> Rows(LobbyFriendsView view)
		{
			// The false argument leaves out inactive rows, so only rows actually shown are
			// counted.
			return view.friendGridView.grid.GetComponentsInChildren<FriendDataView>(false).ToList();
		}

		bool RowsAre(LobbyFriendsView view, params string[] names)
		{
			// Compares the names as sorted lists, so the page's own row order does not matter. The
			// check is repeated each frame until the names match or the time is up.
			return game.RunUntil(() => Rows(view).Select(r => r.name.text).OrderBy(n => n).SequenceEqual(names.OrderBy(n => n)));
		}

		FriendDataView Row(LobbyFriendsView view, string name)
		{
			return Rows(view).First(r => r.name.text == name);
		}

		/// <summary>The page listing the given friends, all able to receive a gift.</summary>
		LobbyFriendsView PageWithFriends(params FriendPD[] friends)
		{
			// The page is opened only after FriendService holds every friend in the packet, so its
			// rows are built from the complete list.
			server.Send(new SM_FRIEND_INFO { friendsList = friends, firstPacket = true });
			Assert.True(game.RunUntil(() => FriendService.Instance.FriendsCount == friends.Length), "no friends");
			LobbyFriendsView view = OpenFriendsPage();
			Assert.True(RowsAre(view, friends.Select(f => f.displayName).ToArray()), "rows not shown");
			return view;
		}

		bool Received<T>(Func<T, bool> match) where T : Packet
		{
			// Matches packets of this type received at any point since the server started, not
			// only during this test. That is why each test uses friend ids of its own (101…, 201…,
			// 301…), so a packet from an earlier test cannot satisfy the check.
			return game.RunUntil(() => server.ReceivedPackets<T>().Any(match));
		}

		#endregion

		[Fact]
		public void TheFriendsPageListsFriendsWithTheirOnlineState()
		{
			LobbyFriendsView view = PageWithFriends(Friend(101, "Ann", true), Friend(102, "Bob", false));
			Assert.Equal("Friends_online", Row(view, "Ann").status.text);
			Assert.Equal("Friends_offline", Row(view, "Bob").status.text);
			// Ann is the only online friend of two, so the text reads 1/2.
			Assert.Equal("Online Friends: 1/2", view.FiendOnlineCountText.text);
			// Opening the page refreshed: only social-network ids not yet sent go to the server, and no network is signed in.
			Assert.Empty(server.ReceivedPackets<CM_PLAYERS_STATUS_EX>());

			// The login and logout packets carry only a friend id, and the existing rows update in
			// place while the page stays open.
			server.Send(new SM_FRIEND_LOGGED_IN { friendId = 102 });
			Assert.True(game.RunUntil(() => Row(view, "Bob").status.text == "Friends_online"), "login not shown");
			server.Send(new SM_FRIEND_LOGGED_OUT { friendId = 101 });
			Assert.True(game.RunUntil(() => Row(view, "Ann").status.text == "Friends_offline"), "logout not shown");

			// A friend added while the page is open gets a new row without the page being
			// reopened.
			server.Send(new SM_NEW_FRIEND_DATA { friendData = Friend(103, "Cid", true) });
			Assert.True(RowsAre(view, "Ann", "Bob", "Cid"), "new friend not listed");
		}

		[Fact]
		public void FriendRequestsShowInThePopupAndAreAcceptedOrRejected()
		{
			// Requests from the pending list and a live invitation are kept together, so Dee and
			// Eve make two requests.
			server.Send(new SM_FRIEND_PENDING_REQUESTS { pendingRequests = new[] { new FriendDataBasePD { id = 201, displayName = "Dee", facebookId = string.Empty } } });
			server.Send(new SM_FRIEND_INVITATION { inviterData = new FriendDataBasePD { id = 202, displayName = "Eve", facebookId = string.Empty } });
			Assert.True(game.RunUntil(() => FriendService.Instance.FriendRequests.Length == 2), "requests not kept");

			// Opening the friends page while requests are pending brings up the requests popup.
			OpenFriendsPage();
			FriendRequestPopupController popup = PopupController<FriendRequestPopupController>.Instance;
			Assert.True(popup.isVisible, "no requests popup");
			FriendRequestsPopupView popupView = popup.GetComponent<FriendRequestsPopupView>();
			// A function rather than a stored row, so each lookup sees the popup's rows as they
			// are at that moment.
			Func<string, FriendRequestObject> row = name => popupView.grid.GetComponentsInChildren<FriendRequestObject>(false).FirstOrDefault(r => r.Name.text == name);
			Assert.True(game.RunUntil(() => row("Dee") != null && row("Eve") != null), "request rows not shown");

			Click(row("Dee").AcceptButton);
			Assert.True(Received<CM_FRIEND_INVITATION_RESPONSE>(p => p.inviterId == 201 && p.accept), "no accept");
			// After one of the two requests is answered, the popup stays open for the other.
			Assert.True(popup.isVisible);
			Click(row("Eve").RejectButton);
			Assert.True(Received<CM_FRIEND_INVITATION_RESPONSE>(p => p.inviterId == 202 && !p.accept), "no reject");
			// The last answer closes the popup.
			Assert.False(popup.isVisible);
			Assert.Empty(FriendService.Instance.FriendRequests);
		}

		[Fact]
		public void RemovingAFriendAsksFirstThenTellsTheServer()
		{
			LobbyFriendsView view = PageWithFriends(Friend(301, "Fay", true), Friend(302, "Gus", true));

			// The remove tap only opens a confirmation. Until its button is tapped, no
			// CM_REMOVE_FRIEND for 301 reaches the server.
			Click(Row(view, "Fay").removeButton);
			GenericPopupController confirm = PopupController<GenericPopupController>.Instance;
			Assert.True(confirm.isVisible, "no confirmation");
			Assert.Empty(server.ReceivedPackets<CM_REMOVE_FRIEND>().Where(p => p.friendId == 301));
			// Taps the first GenericButtonView under the popup's button parent, which confirms the
			// removal here.
			Click(confirm.GetComponent<GenericPopupView>().ButtonsParent.GetComponentsInChildren<GenericButtonView>()[0].button);
			Assert.True(Received<CM_REMOVE_FRIEND>(p => p.friendId == 301), "no remove");

			// The row disappears only when the server's SM_REMOVE_FRIEND arrives, not when the
			// client's request is sent.
			server.Send(new SM_REMOVE_FRIEND { removedFriendId = 301 });
			Assert.True(RowsAre(view, "Gus"), "removed friend still listed");
		}

		[Fact]
		public void GiftsAreSentOneOrAllAndClaimedWithTheirReward()
		{
			// Twelve friends, Fa to Fl, with ids 400 to 411: more than the page's batch of ten, so
			// send-all needs two batches.
			var friends = Enumerable.Range(0, 12).Select(i => Friend(400 + i, "F" + (char)('a' + i), true)).ToArray();
			LobbyFriendsView view = PageWithFriends(friends);
			// Counts the gifts received before this test, so only the new ones are checked below.
			int before = server.ReceivedPackets<CM_GIVE_GIFT>().Length;

			Click(Row(view, "Fa").giftButton);
			Assert.True(Received<CM_GIVE_GIFT>(p => p.playerId == 400), "no gift sent");

			// Send all: every friend who may get a gift, in the page's batches of ten.
			Click(view.SendAllGiftButton);
			// The one gift to Fa, plus send-all's gift to each of the twelve friends with Fa among
			// them again, makes 13 new packets.
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_GIVE_GIFT>().Length == before + 1 + 12), "not all gifts sent");
			Assert.Equal(friends.Select(f => f.id).OrderBy(id => id), server.ReceivedPackets<CM_GIVE_GIFT>().Skip(before + 1).Select(p => p.playerId).OrderBy(id => id));

			// The badge follows the server's count; claiming shows the reward.
			server.Send(new SM_SELF_GIFT_COUNT { count = 3 });
			// The count from SM_SELF_GIFT_COUNT is shown over the page's maximum of five.
			Assert.True(game.RunUntil(() => view.GiftCountText.text == "3/5"), "no gift count");
			Assert.True(view.CollectGiftButton.interactable);
			Click(view.CollectGiftButton);
			// Any claim packet counts. The reward shown comes from the SM_CLAIM_GIFT_RESPONSE sent
			// next, one GOLD reward of 50.
			Assert.True(Received<CM_CLAIM_GIFT_ITEM>(p => true), "no claim");
			server.Send(new SM_CLAIM_GIFT_RESPONSE
			{
				result = GiftResult.SUCCESS,
				rewards = new[] { new FishbowlContent { rewards = new[] { new FishBowlOpenReward { type = FishBowlRewardType.GOLD, value = 50 } } } }
			});
			Assert.True(game.RunUntil(() => PopupController<FishBowlRewardPopupController>.Instance.isVisible), "no reward popup");
			// Hidden, so the reward popup does not stay over later tests.
			PopupController<FishBowlRewardPopupController>.Instance.Hide();

			server.Send(new SM_SELF_GIFT_COUNT { count = 0 });
			Assert.True(game.RunUntil(() => view.GiftCountText.text == "0/5"), "no gift count");
			// With a count of 0, the collect button turns non-interactable.
			Assert.False(view.CollectGiftButton.interactable);
		}

		[Fact]
		public void JoiningAFriendsRoomWaitsForTheHostAndStartsItsGame()
		{
			LobbyFriendsView view = PageWithFriends(Friend(501, "Hal", true));
			// A freshly listed friend has no join button until it is reported as hosting a room.
			Assert.False(Row(view, "Hal").joinButton.gameObject.activeSelf);

			// Friend 501 becomes HOST of its own room (friendId 501).
			server.Send(new SM_PWF_STATE_UPDATE { playerId = 501, state = PWF_STATE.HOST, friendId = 501 });
			Assert.True(game.RunUntil(() => Row(view, "Hal").joinButton.gameObject.activeSelf), "no join button");
			Click(Row(view, "Hal").joinButton);
			// The join tap sets this player to PEER of host 501 and shows the waiting popup.
			Assert.True(Received<CM_PWF_SET_STATE>(p => p.state == PWF_STATE.PEER && p.hostId == 501), "not joined");
			JoinFriendsRoomPopupController popup = PopupController<JoinFriendsRoomPopupController>.Instance;
			Assert.True(popup.isVisible, "no waiting popup");

			server.Send(new SM_PWF_START_GAME { playerId = 501, tableFwUUID = "table-1" });
			// The host's start names table-1. The client answers with CM_PLAY_WITH_FRIEND for that
			// host and table, and closes the waiting popup.
			Assert.True(Received<CM_PLAY_WITH_FRIEND>(p => p.friendToJoinId == 501 && p.tableFwUUID == "table-1"), "no play with friend");
			Assert.False(popup.isVisible);
			// The server answers as to any play: the game goes to the friend's table, and leaves it as a match is left.
			Assert.True(game.RunUntil(() => game.State == Calleza.Enums.GameState.TABLE), "not at the table");
			// Leaves the table the same way a finished match is left, then waits until the lobby
			// shows and loading has ended.
			new MatchScene(game).LeaveMatch();
			Assert.True(game.RunUntil(() => !LoadingController.Instance.isLoading && LobbyController.Instance.IsLobbyShowing), "not back in the lobby");
			// Called so the join service does not still hold this room when later tests run.
			JoinFriendsRoomService.Instance.FriendsGameRoomClosed();
		}

		[Fact]
		public void AClosedRoomOrCancelEndsTheWait()
		{
			LobbyFriendsView view = PageWithFriends(Friend(601, "Ida", true));
			JoinFriendsRoomPopupController popup = PopupController<JoinFriendsRoomPopupController>.Instance;

			server.Send(new SM_PWF_STATE_UPDATE { playerId = 601, state = PWF_STATE.HOST, friendId = 601 });
			Assert.True(game.RunUntil(() => Row(view, "Ida").joinButton.gameObject.activeSelf), "no join button");
			Click(Row(view, "Ida").joinButton);
			Assert.True(popup.isVisible, "no waiting popup");
			// The host closes the room.
			server.Send(new SM_PWF_STATE_UPDATE { playerId = 601, state = PWF_STATE.NONE, friendId = -1 });
			// A NONE state from the host closes the waiting popup.
			Assert.True(game.RunUntil(() => !popup.isVisible), "room closed but still waiting");
			// -1 is the host id when no room is joined.
			Assert.Equal(-1, JoinFriendsRoomService.Instance.GetHostId());

			// A start for a room no longer joined starts nothing.
			int plays = server.ReceivedPackets<CM_PLAY_WITH_FRIEND>().Length;
			// Sent after the room has closed. Ten frames give it time to act, and no new
			// CM_PLAY_WITH_FRIEND may appear.
			server.Send(new SM_PWF_START_GAME { playerId = 601, tableFwUUID = "table-2" });
			PlayerLoop.Run(10);
			Assert.Equal(plays, server.ReceivedPackets<CM_PLAY_WITH_FRIEND>().Length);

			// Joining again and cancelling leaves the room.
			server.Send(new SM_PWF_STATE_UPDATE { playerId = 601, state = PWF_STATE.HOST, friendId = 601 });
			// The host announces the room again, so the join button comes back.
			Assert.True(game.RunUntil(() => Row(view, "Ida").joinButton.gameObject.activeSelf), "no join button");
			Click(Row(view, "Ida").joinButton);
			Click(popup.cancelButton);
			// Cancelling sends CM_PWF_SET_STATE with NONE, which leaves the room, and closes the
			// popup.
			Assert.True(Received<CM_PWF_SET_STATE>(p => p.state == PWF_STATE.NONE), "not left");
			Assert.False(popup.isVisible);
		}

		[Fact]
		public void AfterAMatchThePostBattleOfferSendsTheFriendInvitation()
		{
			var scene = new MatchScene(game);
			// The match helpers need to start from the lobby.
			scene.EnsureInLobby();
			// In a match this player is its account (the owner id of its fish).
			server.Send("{\"packet\":\"SM_PLAYER_INFO\",\"playerId\":" + scene.MyOwnerId + ",\"playerName\":\"Nemo\",\"playerStats\":{\"gamesPlayed\":10}}");
			// The player id sent just above is the owner id of this player's fish in the match.
			// Both popup chances are set to 100, so the post-battle offer is not left to chance,
			// and gamesPlayed 10 is awaited before entering the match.
			server.Send(new SM_GAME_SETTINGS { DefaultControlsJoystick = true, DefaultAlwaysMove = true, DefaultMusicVol = 1, DefaultSoundVol = 1, continueCountdownSec = 5, friendsPopupChance = 100, noFriendsPopupChance = 100 });
			Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.PlayerStats.gamesPlayed == 10), "no stats");
			scene.EnterMatch();

			// The end packet is stamped with the next frame id, and that frame is then sent with
			// no changes, so the client handles the end when it reaches that frame.
			int frame = scene.NextFrame;
			server.Send(new SM_DEATH_MATCH_END
			{
				frameId = frame,
				result = new[] { new DeathMatchEndEntry { ownerId = scene.MyOwnerId, points = 12 }, new DeathMatchEndEntry { ownerId = MatchScene.OTHER_OWNER, points = 3 } },
				rewardedFishBlowSlot = -1,
				content = new FishbowlContent[0]
			});
			scene.SendFrame(frame, f => { });
			Assert.True(scene.RunUntil(() => GameOverController.Instance.IsShowing), "no game over");
			GameOverView view = scene.View<GameOverView>();
			// Allows up to 20 seconds for the results intro to finish, because Continue is tapped
			// only after it.
			Assert.True(scene.RunUntil(() => !view.IsPlayingIntroSequence, 20), "results not shown");
			scene.Click(view.ContinueButton);
			// Claiming the match reward is what comes before the post-battle offer.
			scene.Click(view.RewardPopupView.CliamBtn);

			PostBattleInvitePopupController offer = PopupController<PostBattleInvitePopupController>.Instance;
			Assert.True(offer.isVisible, "no post-battle offer");
			Assert.Equal("Other", offer.playerName.text);
			Click(offer.inviteButton);
			// The invitation goes to the other player's owner id from the match.
			Assert.True(Received<CM_SEND_FRIEND_INVITATION>(p => p.invitedId == MatchScene.OTHER_OWNER), "no invitation");
			Assert.False(offer.isVisible);
			// Back at the lobby, the player id is set back to 7 for the tests that follow.
			scene.LeaveTable();
			server.Send("{\"packet\":\"SM_PLAYER_INFO\",\"playerId\":7,\"playerName\":\"Nemo\",\"playerStats\":{}}");
			Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.PlayerId == ME), "no player info");
		}

		[Fact]
		public void SearchByIdOpensThatPlayersProfile()
		{
			LobbyFriendsView view = OpenFriendsPage();
			Click(view.searchButton);
			SearchByIdPopupController search = PopupController<SearchByIdPopupController>.Instance;
			Assert.True(search.isVisible, "no search popup");

			// Text that is not a number keeps the search popup open.
			search.playerIdInput.text = "not an id";
			Click(search.sendButton);
			Assert.True(search.isVisible);

			// The spaces around the id are accepted: " 4242 " requests the profile of 4242 and
			// closes the search popup.
			search.playerIdInput.text = " 4242 ";
			Click(search.sendButton);
			Assert.True(Received<CM_PROFILE_REQUEST>(p => p.uniqueId == 4242), "no profile request");
			Assert.False(search.isVisible);
			// The profile answer opens the profile popup. It is hidden again so it does not cover
			// later tests.
			server.Send("{\"packet\":\"SM_PROFILE_RESPONSE\",\"publicInfo\":{\"uniqueId\":4242,\"displayName\":\"Jo\"},\"stats\":{}}");
			Assert.True(game.RunUntil(() => PopupController<ProfilePopupController>.Instance.isVisible), "no profile");
			PopupController<ProfilePopupController>.Instance.Hide();
		}
	}
}
