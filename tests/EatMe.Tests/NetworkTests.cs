/*
 * Drives the login, ping, pushed-packet, table-join and reconnection flows through the game's
 * singletons (LoginService, Server.INSTANCE, PingPongService), while the fixture's loopback server
 * records every packet and auth request the client sends. Before acting, each test takes a
 * server-side count or event counter as a baseline. It then pumps frames with game.RunUntil until
 * that count grows, so results left by earlier tests in the shared collection can't satisfy the
 * check. Tests that leave the lobby call BackToLobby from a finally block, which logs in again
 * only when needed.
 */
using System;
using System.Linq;
using BranoVex.Auth;
using BranoVex.EventDispatcher;
using BranoVex.Network;
using BranoVex.Network.Event;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Config;
using EatMe.PingPong;
using EatMe.Scripts.GameData;
using GameServer;
using Xunit;

namespace EatMe.Tests
{
	using GameState = Calleza.Enums.GameState;

	/// <summary>
	/// The network jobs through the program's own classes, as the Player starts it, against the game server stand-in on
	/// loopback: logging in, auth failures, ping, packets the server pushes, joining a table, a dropped connection. Each
	/// test leaves the program logged in and in the lobby.
	/// </summary>
	[Collection(GameFixture.COLLECTION)]
	public class NetworkTests
	{
		/// <summary>
		/// One instance for the whole class, registered in the static constructor, so its counters
		/// keep growing across tests and are read as deltas from a baseline.
		/// </summary>
		static readonly NetworkEvents Events = new NetworkEvents();

		readonly GameFixture game;
		readonly GameServerStandIn server;

		static NetworkTests()
		{
			// Runs once for the type, not once per test instance, so the listener is added a
			// single time.
			GlobalEventDispatcher.GED.AddEventListener(Events);
		}

		public NetworkTests(GameFixture game)
		{
			this.game = game;
			server = game.Server;
		}

		[Fact]
		public void GuestLoginReachesTheLobby()
		{
			// Baseline: the shared server already holds the auth packets of earlier logins.
			int logins = server.ReceivedPackets<CM_MASTER_AUTH>().Length;

			LoginService.Instance.Login();

			// Both must hold in the same check: a new master auth packet, and the lobby state with
			// a live master connection.
			Assert.True(game.RunUntil(() => server.ReceivedPackets<CM_MASTER_AUTH>().Length > logins && InLobby()), "no master login");
			Assert.Contains("client_source=APPLE_STORE", server.AuthRequests.Last());
			CM_MASTER_AUTH auth = server.ReceivedPackets<CM_MASTER_AUTH>().Last();
			// The master auth must carry the account id and token that the HTTP auth step stored
			// on the client's AuthServer.
			Assert.Equal(Server.INSTANCE.AuthServer.AccountId, auth.accountId);
			Assert.Equal(Server.INSTANCE.AuthServer.AuthToken, auth.authToken);
			Assert.Equal(3500, auth.clientVersion);
			Assert.Equal(LoginService.LoginState.LOGGED_IN, LoginService.Instance.CurrentLoginState);
		}

		[Fact]
		public void FailedOrInvalidAuthReplyReachesTheFailurePath()
		{
			int failures = Events.AuthFailed;
			try
			{
				// A reply with success false must surface as a server-side error, with the reply's
				// error string carried as Details.
				server.AuthReply = "{\"success\":false,\"error\":\"BANNED\"}";
				LoginService.Instance.Login();
				Assert.True(game.RunUntil(() => Events.AuthFailed > failures), "no EventAuthFailed");
				Assert.Equal(AuthServer.FAILURE_SERVER_SIDE_ERROR, Events.LastAuthFailed.Error);
				Assert.Equal("BANNED", Events.LastAuthFailed.Details);
				Assert.Equal(GameState.OFFLINE, game.State);
				Assert.Equal(LoginService.LoginState.LOGIN_FAILED, LoginService.Instance.CurrentLoginState);
				Assert.True(PopupController<GenericPopupController>.Instance.isPopupShown, "no can't-connect popup");

				// A success flag with no account data must take the invalid-response path, so the
				// counter has to pass failures + 1.
				server.AuthReply = "{\"success\":true}";
				LoginService.Instance.Login();
				Assert.True(game.RunUntil(() => Events.AuthFailed > failures + 1), "no EventAuthFailed");
				Assert.Equal(AuthServer.FAILURE_INVALID_RESPONSE, Events.LastAuthFailed.Error);
			}
			finally
			{
				// Cleared before BackToLobby, which logs in again and would otherwise get the same
				// failing reply.
				server.AuthReply = null;
				BackToLobby();
			}
		}

		[Fact]
		public void PingLoopSendsMasterPingAndHandlesThePong()
		{
			int pings = server.ReceivedPackets<MASTER_PING>().Length;

			// A ping goes out only after the last one's pong came back.
			Assert.True(game.RunUntil(() => server.ReceivedPackets<MASTER_PING>().Length >= pings + 2, 8), "no second ping");
			Assert.True(PingPongService.Instance.MainPingMs > 0);
		}

		[Fact]
		public void PacketPushedByTheServerReachesItsListener()
		{
			// Raw JSON pushed by the server; the SM_CHIPS_UPDATED listener is expected to write
			// chips into PlayerData.coin.
			server.Send("{\"packet\":\"SM_CHIPS_UPDATED\",\"chips\":500}");
			Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.coin == 500, 3), "chips not updated");

			// A batch of 600 then 700. Ending at 700 needs the second nested packet to be handled
			// after the first; the reverse order would leave 600.
			server.Send("{\"packet\":\"SM_BATCHED_PACKET\",\"packets\":[{\"packet\":\"SM_CHIPS_UPDATED\",\"chips\":600},{\"packet\":\"SM_CHIPS_UPDATED\",\"chips\":700}]}");
			Assert.True(game.RunUntil(() => GameDataContainer.PlayerData.coin == 700, 3), "batched chips not updated");
		}

		[Fact]
		public void PlayResponseJoinsTheTable()
		{
			try
			{
				// Sent directly on the master connection rather than through the UI; the reply
				// must make the client open and authenticate a table connection.
				Server.INSTANCE.SendPacket(new CM_PLAY { gameType = GameType.DEATH_MATCH });

				Assert.True(game.RunUntil(() => game.State == GameState.TABLE), "not at the table");
				Assert.True(Server.INSTANCE.IsTableConnected());
				// The table auth must name the player by the same account id used for the master
				// login.
				Assert.Equal(Server.INSTANCE.AuthServer.AccountId, server.ReceivedPackets<CM_TABLE_AUTH>().Last().playerId);

				// The second argument routes the close packet over the table connection.
				// END_OF_HANDLING must bring the client back to the lobby with the table link
				// closed.
				server.Send(new SM_TABLE_CONNECTION_CLOSED { reason = ConnectionCloseReason.END_OF_HANDLING }, "table");
				Assert.True(game.RunUntil(() => game.State == GameState.LOBBY && !Server.INSTANCE.IsTableConnected()), "not back in the lobby");
			}
			finally
			{
				BackToLobby();
			}
		}

		[Fact]
		public void DroppedConnectionReconnectsThenGivesUp()
		{
			int tries = 0;
			// Counts reconnection attempts; held in a variable so the same delegate can be removed
			// in finally.
			Action onTry = () => tries++;
			Server.INSTANCE.GetMasterServerConnection().OnReconnectionEvent += onTry;
			int gaveUp = Events.GaveUp;
			try
			{
				// With the server down, every reconnection attempt fails until the client raises
				// EventMasterServerReconnectionGaveUp.
				server.Stop();
				Assert.True(game.RunUntil(() => Events.GaveUp > gaveUp, 20), "the reconnection never gave up");
				// Exactly three attempts are expected before giving up.
				Assert.Equal(3, tries);
				Assert.Equal(GameState.OFFLINE, game.State);
				Assert.True(PopupController<GenericPopupController>.Instance.isPopupShown, "no can't-connect popup");
			}
			finally
			{
				Server.INSTANCE.GetMasterServerConnection().OnReconnectionEvent -= onTry;
				// After the restart, the server's auth URL is written back into the local
				// environment config so the next login uses the restarted server's address.
				server.Start(0, 0, 0);
				ConfigService.Instance.Config.NetworkConfig.EnvData.Local.authUrl = server.AuthUrl;
				BackToLobby();
			}
		}

		bool InLobby()
		{
			// The lobby state alone isn't enough: the master connection must also be up.
			return game.State == GameState.LOBBY && Server.INSTANCE.IsMasterConnected();
		}

		void BackToLobby()
		{
			// Login is called only when not already in the lobby; either way the wait below must
			// succeed.
			if(!InLobby())
			{
				LoginService.Instance.Login();
			}
			Assert.True(game.RunUntil(InLobby), "not back in the lobby");
		}
	}

	/// <summary>
	/// Counts the network events the game broadcasts that no scene object shows by itself.
	/// </summary>
	public class NetworkEvents
	{
		/// <summary>
		/// Incremented on each EventAuthFailed, while LastAuthFailed keeps the latest event for its
		/// Error and Details.
		/// </summary>
		public int AuthFailed;
		public EventAuthFailed LastAuthFailed;
		public int GaveUp;

		[EventListener]
		void OnAuthFailed(EventAuthFailed evt)
		{
			AuthFailed++;
			LastAuthFailed = evt;
		}

		[EventListener]
		void OnGaveUp(EventMasterServerReconnectionGaveUp evt)
		{
			GaveUp++;
		}
	}
}
