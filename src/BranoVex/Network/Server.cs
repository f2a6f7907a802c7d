/*
 * Sends every packet over one of two reconnecting connections, chosen by its type, and holds back
 * packets that are not PreloadingPackets until that server answers the login with SUCCESS. Once
 * that answer arrives, the held packets go out in order. Connection callbacks drive the logins: a
 * successful auth-server login points the master connection at the endpoint it returned, and each
 * connect sends the optional compression request and then the auth packet. Auth responses, init
 * packets with the server clock and close notices reach the [PacketListener] methods below, which
 * the constructor registers on this instance. Traffic totals add up both connections, and
 * per-second rates are recomputed only when they are read.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using MilaDex.BranoVex.Network;
using BranoVex.Config;
using BranoVex.EventDispatcher;
using BranoVex.Network.Crypto;
using BranoVex.Network.Event;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Config;
using UnityEngine;
using Debug = BranoVex.Util.Debug;

namespace BranoVex.Network {

	/// <summary>
	/// Owns the network stack: the packet factory and protocol, the received-packet service, the auth
	/// server and the master and table connections. Once the auth server has logged in, it connects
	/// to the master server and logs in there (CM_MASTER_AUTH); JoinTable does the same for a table
	/// (CM_TABLE_AUTH). SendPacket sends table packets (TSPacket) to the table server and the others
	/// to the master server; until that server has accepted the login, only PreloadingPackets go out
	/// and the others wait. The game learns about the connections from the GED events in
	/// BranoVex.Network.Event. Created on first use, after ConfigService has loaded the config.
	/// </summary>
	public class Server : SocketProvider {

		/// <summary>
		/// Set at most once, by INSTANCE; there is no lock around its creation.
		/// </summary>
		private static Server instance;

		public static Server INSTANCE {
			get {
				if(instance == null) {
					// The config service is made first: its Awake registers its packet listeners here, and a server
					// made while it wakes would otherwise be replaced by this one, losing them.
					var configService = ConfigService.Instance;
					if(instance == null) {
						instance = new Server();
					}
				}
				return instance;
			}
		}

		/// <summary>
		/// Decrypts what the servers send and encrypts what the client sends.
		/// </summary>
		public static CryptContext CryptContext = new CryptContext();

		/// <summary>
		/// Set once in the constructor, which wires its success, failure and update callbacks to
		/// this server.
		/// </summary>
		public AuthServer AuthServer { get; private set; }

		private readonly NetworkConfig networkConfig;
		private readonly AuthConfig authConfig;
		private readonly EatMePacketFactory packetFactory;
		private readonly DefaultProtocol protocol;
		private readonly DefaultPacketReceivedService packetReceivedService;
		private readonly MasterServerConnection masterServerConnection;
		private readonly TableServerConnection tableServerConnection;

		/// <summary>
		/// Per-server login flags: false from each connect until a SUCCESS auth response, and
		/// cleared again on a disconnect after login; while false, SendPacket queues packets that
		/// are not PreloadingPackets.
		/// </summary>
		private bool masterAuthed;
		private bool tableAuthed;
		/// <summary>
		/// Token given to JoinTable, sent in CM_TABLE_AUTH whenever the table connection connects.
		/// </summary>
		private string tableAuthToken;
		/// <summary>
		/// Kept across a plain Disconnect and cleared only when auth data is cleared, so a later
		/// master login still sends these.
		/// </summary>
		private readonly List<Packet> masterPendingPackets = new List<Packet>();
		/// <summary>
		/// Cleared on JoinTable and on each Disconnect, so queued table packets do not reach a
		/// different table.
		/// </summary>
		private readonly List<Packet> tablePendingPackets = new List<Packet>();

		/// <summary>
		/// Server clock minus the local UTC clock, in milliseconds; 0 until an init packet arrives.
		/// </summary>
		private long serverTimeOffsetMs;

		#region Traffic counters
		/// <summary>
		/// Counts only packets a connection reported as sent; queued packets are counted when they
		/// are flushed.
		/// </summary>
		public long PacketsSent { get; private set; }
		public long PacketsReceived { get { return packetReceivedService.PacketsReceived; } }
		public long BytesSent { get { return masterServerConnection.BytesSent + tableServerConnection.BytesSent; } }
		public long BytesReceived { get { return masterServerConnection.BytesReceived + tableServerConnection.BytesReceived; } }
		/// <summary>
		/// Reads within a second of the last refresh return the previous rates, because UpdateRates
		/// returns early.
		/// </summary>
		public long PacketsSentPerSecond { get { UpdateRates(); return packetsSentPerSecond; } }
		public long PacketsReceivedPerSecond { get { UpdateRates(); return packetsReceivedPerSecond; } }
		public long BytesSentPerSecond { get { UpdateRates(); return bytesSentPerSecond; } }
		public long BytesReceivedPerSecond { get { UpdateRates(); return bytesReceivedPerSecond; } }

		/// <summary>
		/// Start of the current rate window; the rate* totals below are the counters as they stood
		/// at that moment.
		/// </summary>
		private DateTime rateTime = DateTime.UtcNow;
		private long ratePacketsSent, ratePacketsReceived, rateBytesSent, rateBytesReceived;
		private long packetsSentPerSecond, packetsReceivedPerSecond, bytesSentPerSecond, bytesReceivedPerSecond;
		#endregion

		/// <summary>
		/// ConfigService must already hold its config, which is read first; the factory gets its
		/// protocol before the received-packet service is built on that factory.
		/// </summary>
		private Server() {
			networkConfig = ConfigService.Instance.Config.NetworkConfig;
			authConfig = ConfigService.Instance.Config.AuthConfig;

			packetFactory = new EatMePacketFactory();
			protocol = new DefaultProtocol(networkConfig.PacketIdType);
			packetFactory.protocol = protocol;
			packetReceivedService = new DefaultPacketReceivedService(packetFactory);

			AuthServer = new AuthServer();
			AuthServer.OnAuthSuccess += OnAuthSuccess;
			AuthServer.OnAuthFailed += OnAuthFailed;
			AuthServer.OnUpdateAvailable += OnUpdateAvailable;
			AuthServer.OnForceUpdateRequired += OnForceUpdateRequired;

			// Both connections share the protocol and factory and use this server as their
			// SocketProvider, so their sockets feed the same received-packet service.
			masterServerConnection = new MasterServerConnection(protocol, packetFactory, this);
			masterServerConnection.OnConnectedEvent += OnMasterConnected;
			masterServerConnection.OnConnectFailedEvent += OnMasterConnectFailed;
			masterServerConnection.OnJustDisconnectedEvent += OnMasterDisconnected;

			tableServerConnection = new TableServerConnection(protocol, packetFactory, this);
			tableServerConnection.OnConnectedEvent += OnTableConnected;
			tableServerConnection.OnConnectFailedEvent += OnTableConnectFailed;
			tableServerConnection.OnJustDisconnectedEvent += OnTableDisconnected;

			// Registers this class's own listeners: the auth responses, init packets and close
			// notices below.
			packetReceivedService.RegisterPacketListeners(this);
		}

		#region Packet listeners and receiving
		public void RegisterPacketListeners(object objectInstance) {
			packetReceivedService.RegisterPacketListeners(objectInstance);
		}

		public void UnregisterPacketListeners(object objectInstance) {
			packetReceivedService.UnregisterPacketListeners(objectInstance);
		}

		/// <summary>
		/// Received packets are handed to their listeners from now on (each frame).
		/// </summary>
		public void AllPacketReceiverIsReady() {
			packetReceivedService.AllPacketReceiverIsReady();
		}
		#endregion

		#region Connections
		public MasterServerConnection GetMasterServerConnection() {
			return masterServerConnection;
		}

		public TableServerConnection GetTableServerConnection() {
			return tableServerConnection;
		}

		public bool IsMasterConnected() {
			return masterServerConnection.Connected;
		}

		public bool IsTableConnected() {
			return tableServerConnection.Connected;
		}

		/// <summary>
		/// The server's clock, as of its last SM_MASTER_SERVER_INIT or SM_TABLE_SERVER_INIT (UTC).
		/// </summary>
		public DateTime ServerTime {
			get { return DateTime.UtcNow.AddMilliseconds(serverTimeOffsetMs); }
		}

		/// <summary>
		/// Connects to the table server that SM_PLAY_RESPONSE named, leaving any current table.
		/// </summary>
		public void JoinTable(string hostname, int port, IPAddress ipAddress, string authToken) {
			Debug.Log("Joining table " + hostname + " " + ipAddress + ":" + port);
			// The old table is dropped and its queued packets discarded before the new endpoint is
			// set.
			tableServerConnection.Disconnect();
			tablePendingPackets.Clear();
			// Read by OnTableConnected for CM_TABLE_AUTH.
			tableAuthToken = authToken;
			tableServerConnection.Hostname = hostname;
			tableServerConnection.Port = port;
			tableServerConnection.IpAddress = ipAddress;
			tableServerConnection.ConnectToLastEndPoint();
		}

		/// <summary>
		/// Drops the table, then the master. The table queue is always cleared; the auth data,
		/// masterServerConnection.Clear() and the master queue only when clearAuthData is true.
		/// </summary>
		public void Disconnect(bool clearAuthData) {
			Debug.Log("Disconnecting from the servers, clear auth data: " + clearAuthData);
			tableServerConnection.Disconnect();
			masterServerConnection.Disconnect();
			tablePendingPackets.Clear();
			if(clearAuthData) {
				AuthServer.ClearData();
				masterServerConnection.Clear();
				masterPendingPackets.Clear();
			}
		}

		/// <summary>
		/// Gives each connect attempt a new TCP socket that delivers received data to
		/// packetReceivedService.
		/// </summary>
		public Socket CreateSocket() {
			return new DotNetSocketWrapper(new System.Net.Sockets.Socket(SocketType.Stream, ProtocolType.Tcp), packetReceivedService);
		}
		#endregion

		#region Sending
		public void SendPacket(Packet packet) {
			// Example: a TSPacket that is not a PreloadingPacket, sent while tableAuthed is false,
			// goes to tablePendingPackets; a PreloadingPacket goes out at once on either
			// connection.
			bool toTable = packet is TSPacket;
			bool authed = toTable ? tableAuthed : masterAuthed;
			if(!authed && !(packet is PreloadingPacket)) {
				(toTable ? tablePendingPackets : masterPendingPackets).Add(packet);
				return;
			}

			Send(toTable ? (ReconnectableConnection)tableServerConnection : masterServerConnection, packet);
		}

		private void Send(ReconnectableConnection connection, Packet packet) {
			// PacketsSent grows only when the connection reports the packet as sent.
			if(connection.SendPacket(packet)) {
				PacketsSent++;
			}
		}

		private void SendPendingPackets(ReconnectableConnection connection, List<Packet> pendingPackets) {
			// The list is copied and cleared before the loop, which sends the packets in the order
			// they were queued.
			Packet[] packets = pendingPackets.ToArray();
			pendingPackets.Clear();
			foreach(Packet packet in packets) {
				Send(connection, packet);
			}
		}

		private void UpdateRates() {
			// Example: 300 more packets sent over 1.5 s give 200 per second; the cast to long
			// drops any fraction.
			double seconds = (DateTime.UtcNow - rateTime).TotalSeconds;
			if(seconds < 1) {
				return;
			}
			packetsSentPerSecond = (long)((PacketsSent - ratePacketsSent) / seconds);
			packetsReceivedPerSecond = (long)((PacketsReceived - ratePacketsReceived) / seconds);
			bytesSentPerSecond = (long)((BytesSent - rateBytesSent) / seconds);
			bytesReceivedPerSecond = (long)((BytesReceived - rateBytesReceived) / seconds);
			// The next window starts from the current totals.
			ratePacketsSent = PacketsSent;
			ratePacketsReceived = PacketsReceived;
			rateBytesSent = BytesSent;
			rateBytesReceived = BytesReceived;
			rateTime = DateTime.UtcNow;
		}
		#endregion

		#region Auth server
		private void OnAuthSuccess() {
			// The master endpoint comes from the auth server's login result; any current master
			// connection is dropped first.
			masterServerConnection.Disconnect();
			masterServerConnection.Hostname = AuthServer.HostName;
			masterServerConnection.IpAddress = AuthServer.IpAddress;
			masterServerConnection.Port = AuthServer.Port;
			masterServerConnection.ConnectToLastEndPoint();
		}

		private void OnAuthFailed(string error, string details) {
			GlobalEventDispatcher.GED.BroadcastEvent(new EventAuthFailed(error, details));
		}

		private void OnUpdateAvailable() {
			GlobalEventDispatcher.GED.BroadcastEvent(new EventUpdateAvailable());
		}

		private void OnForceUpdateRequired() {
			GlobalEventDispatcher.GED.BroadcastEvent(new EventForceUpdateRequired());
		}
		#endregion

		#region Master server
		private void OnMasterConnected() {
			// Reset on every connect, so packets queue until this connection's own login succeeds.
			masterAuthed = false;
			// The compression request goes out before the auth packet and ahead of any queued
			// packets.
			if(networkConfig.StreamCompression) {
				Send(masterServerConnection, new CM_ENABLE_STREAM_COMPRESSION());
			}

			// Sent through Send and not SendPacket, which would queue it unless it is a
			// PreloadingPacket. Android and WebGL have their own device types and any other
			// platform is reported as IOS; resumingGame is true while the table connection is
			// still up; localTime is the local UTC clock in Unix milliseconds.
			Send(masterServerConnection, new CM_MASTER_AUTH {
				deviceType = Application.platform == RuntimePlatform.Android ? Calleza.Enums.DeviceType.ANDROID
					: Application.platform == RuntimePlatform.WebGLPlayer ? Calleza.Enums.DeviceType.FLASH_WEB : Calleza.Enums.DeviceType.IOS,
				accountId = AuthServer.AccountId,
				authToken = AuthServer.AuthToken,
				resumingGame = IsTableConnected(),
				adKey = string.Empty,
				clientVersion = authConfig.ClientVersion,
				localTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds,
				removedPushNotificationKey = string.Empty,
				clientCommonVersion = authConfig.ClientCommonVersion,
				source = authConfig.clientSource,
				awsRegionId = networkConfig.GetDefaultRegion()
			});
		}

		private void OnMasterConnectFailed() {
			GlobalEventDispatcher.GED.BroadcastEvent(new EventCouldntConnectToMasterServer());
		}

		private void OnMasterDisconnected() {
			// Broadcast only after a successful login, so a connection lost during login reports
			// no disconnect.
			if(masterAuthed) {
				masterAuthed = false;
				GlobalEventDispatcher.GED.BroadcastEvent(new EventDisconnectedFromMasterServer());
			}
		}

		[PacketListener]
		private void OnMasterServerInit(SM_MASTER_SERVER_INIT packet) {
			// Refreshes the offset that ServerTime adds.
			SetServerTime(packet.serverTime);
		}

		[PacketListener]
		private void OnMasterAuthResponse(SM_MASTER_AUTH_RESPONSE packet) {
			// Queued packets are sent before EventConnectedToMasterServer is broadcast, so they go
			// ahead of anything its listeners send. A refusal drops the connection and is reported
			// as an auth failure, with the response name as details.
			if(packet.authResponse == MasterAuthResponse.SUCCESS) {
				Debug.Log("#auth Logged in to the master server");
				masterAuthed = true;
				SendPendingPackets(masterServerConnection, masterPendingPackets);
				GlobalEventDispatcher.GED.BroadcastEvent(new EventConnectedToMasterServer());
			} else {
				Debug.LogWarning("#auth The master server refused the login: " + packet.authResponse);
				masterServerConnection.Disconnect();
				GlobalEventDispatcher.GED.BroadcastEvent(new EventAuthFailed(AuthServer.FAILURE_SERVER_SIDE_ERROR, packet.authResponse.ToString()));
			}
		}

		[PacketListener]
		private void OnMasterConnectionClosed(SM_MASTER_CONNECTION_CLOSED packet) {
			// Only logs; unlike the table close notice, it does not disconnect.
			Debug.LogWarning("The master server closed the connection: " + packet.reason);
		}

		[PacketListener]
		private void OnClientUpdateAvailable(SM_CLIENT_UPDATE_AVAIL packet) {
			GlobalEventDispatcher.GED.BroadcastEvent(new EventUpdateAvailable());
		}
		#endregion

		#region Table server
		private void OnTableConnected() {
			// Reset on every connect, so table packets queue until this login succeeds.
			tableAuthed = false;
			if(networkConfig.StreamCompression) {
				Send(tableServerConnection, new CM_ENABLE_STREAM_COMPRESSION());
			}

			// Sent directly for the same reason as CM_MASTER_AUTH; resumingGame is taken from the
			// connection's IsReconnection flag.
			Send(tableServerConnection, new CM_TABLE_AUTH {
				playerId = AuthServer.AccountId,
				authToken = tableAuthToken,
				resumingGame = tableServerConnection.IsReconnection
			});
		}

		private void OnTableConnectFailed() {
			GlobalEventDispatcher.GED.BroadcastEvent(new EventCouldntConnectToTableServer());
		}

		private void OnTableDisconnected() {
			// Broadcast only after a successful table login.
			if(tableAuthed) {
				tableAuthed = false;
				GlobalEventDispatcher.GED.BroadcastEvent(new EventDisconnectedFromTableServer());
			}
		}

		[PacketListener]
		private void OnTableServerInit(SM_TABLE_SERVER_INIT packet) {
			SetServerTime(packet.serverTime);
		}

		[PacketListener]
		private void OnTableAuthResponse(SM_TABLE_AUTH_RESPONSE packet) {
			// Queued table packets are sent before EventConnectedToTableServer. A refused login
			// drops the connection and is reported as a failed table connect.
			if(packet.authResponse == TableAuthResponse.SUCCESS) {
				Debug.Log("Logged in to the table server");
				tableAuthed = true;
				SendPendingPackets(tableServerConnection, tablePendingPackets);
				GlobalEventDispatcher.GED.BroadcastEvent(new EventConnectedToTableServer());
			} else {
				Debug.LogWarning("The table server refused the login: " + packet.authResponse);
				tableServerConnection.Disconnect();
				GlobalEventDispatcher.GED.BroadcastEvent(new EventCouldntConnectToTableServer());
			}
		}

		/// <summary>
		/// A table the server has closed is not joined again; the lobby takes over (GameStateService).
		/// </summary>
		[PacketListener]
		private void OnTableConnectionClosed(SM_TABLE_CONNECTION_CLOSED packet) {
			tableServerConnection.Disconnect();
		}
		#endregion

		private void SetServerTime(long serverTimeMs) {
			// Example: a server time of 1,000,005,000 ms with a local time of 1,000,000,000 ms
			// gives +5000, so ServerTime runs 5 s ahead of the local UTC clock.
			serverTimeOffsetMs = serverTimeMs - (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
		}
	}
}
