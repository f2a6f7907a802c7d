// Stand-in for the game's server, for a person at a terminal or a test: not a rebuilt server, it keeps no
// game rules. On 127.0.0.1 it runs
//  - the auth endpoint (plain HTTP GET, any path): answers the auth JSON the client parses, pointing at its
//    own master listener (or, for a test, the reply set in AuthReply);
//  - the master and table listeners, with the client's framing: a 2-byte big-endian size that counts
//    itself, then the packet (id, data) as the game's packet classes write it; after
//    CM_ENABLE_STREAM_COMPRESSION it answers SM_STREAM_COMPRESSION_ENABLED and zlib-compresses what follows
//    as one stream, flushed per packet.
// It answers the handshake (SM_MASTER_SERVER_INIT on connect, SM_MASTER_AUTH_RESPONSE and SM_GAME_STATE
// LOBBY to CM_MASTER_AUTH; SM_TABLE_SERVER_INIT and SM_TABLE_AUTH_RESPONSE for the table), pings with
// pongs, and the play requests with SM_PLAY_RESPONSE pointing at its table listener. Everything it
// receives is printed as one JSON line; Send() sends any packet to the client.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Calleza.Packets;

namespace GameServer
{
	public class GameServerStandIn
	{
		public const int DEFAULT_AUTH_PORT = 8080;
		public const int DEFAULT_MASTER_PORT = 9001;
		public const int DEFAULT_TABLE_PORT = 9002;
		const string HOST = "127.0.0.1";

		public int AuthPort { get; private set; }
		public int MasterPort { get; private set; }
		public int TablePort { get; private set; }
		public string AuthUrl { get { return "http://" + HOST + ":" + AuthPort + "/auth"; } }

		// When set, the auth endpoint answers this text instead of a login (e.g. a failure for a test).
		public volatile string AuthReply;

		// Packets (JSON lines) sent to a player after a successful master login, before the lobby state: what the game's
		// server sends a player then (settings, collection...). A host sets them; the stand-in invents none.
		public readonly List<string> AfterLogin = new List<string>();

		// A player's starting data, one packet a line, beside the program: what Program and the tests put in AfterLogin.
		public static readonly string StartDataFile = Path.Combine(AppContext.BaseDirectory, "StartData.jsonl");

		readonly TextWriter log;
		readonly EatMePacketFactory factory = new EatMePacketFactory();
		readonly DefaultProtocol protocol;
		readonly object sync = new object();
		readonly List<Client> clients = new List<Client>();
		readonly List<KeyValuePair<string, Packet>> received = new List<KeyValuePair<string, Packet>>();
		readonly List<string> authRequests = new List<string>();
		readonly Dictionary<string, long> accountsByDevice = new Dictionary<string, long>();
		readonly Dictionary<long, string> masterTokens = new Dictionary<long, string>();
		readonly Dictionary<long, string> tableTokens = new Dictionary<long, string>();
		TcpListener authListener, masterListener, tableListener;
		volatile bool running;

		// The shipped config's PacketIdType.
		public GameServerStandIn(TextWriter log = null, PacketIdType packetIdType = PacketIdType.SHORT)
		{
			this.log = log ?? Console.Out;
			protocol = new DefaultProtocol(packetIdType);
			factory.protocol = protocol;
		}

		#region Start / stop

		// Port 0 takes a free port (see AuthPort, MasterPort, TablePort).
		public void Start(int authPort = DEFAULT_AUTH_PORT, int masterPort = DEFAULT_MASTER_PORT, int tablePort = DEFAULT_TABLE_PORT)
		{
			authListener = Listen(authPort);
			masterListener = Listen(masterPort);
			tableListener = Listen(tablePort);
			AuthPort = ((IPEndPoint)authListener.LocalEndpoint).Port;
			MasterPort = ((IPEndPoint)masterListener.LocalEndpoint).Port;
			TablePort = ((IPEndPoint)tableListener.LocalEndpoint).Port;
			running = true;
			StartThread("auth", () => AcceptLoop(authListener, ServeAuth));
			StartThread("master", () => AcceptLoop(masterListener, c => Serve(c, "master")));
			StartThread("table", () => AcceptLoop(tableListener, c => Serve(c, "table")));
			Print("game server stand-in: auth " + AuthUrl + ", master " + HOST + ":" + MasterPort + ", table " + HOST + ":" + TablePort);
		}

		// Closes the listeners and every client connection.
		public void Stop()
		{
			running = false;
			foreach (TcpListener listener in new[] { authListener, masterListener, tableListener })
				if (listener != null)
					listener.Stop();
			Client[] open;
			lock (sync)
			{
				open = clients.ToArray();
				clients.Clear();
			}
			foreach (Client client in open)
				client.Close();
			Print("game server stand-in stopped");
		}

		static TcpListener Listen(int port)
		{
			var listener = new TcpListener(IPAddress.Parse(HOST), port);
			listener.Start();
			return listener;
		}

		static void StartThread(string name, ThreadStart run)
		{
			new Thread(run) { IsBackground = true, Name = "GameServer " + name }.Start();
		}

		void AcceptLoop(TcpListener listener, Action<TcpClient> serve)
		{
			while (running)
			{
				TcpClient tcp;
				try
				{
					tcp = listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return;
				}
				StartThread("client", () => serve(tcp));
			}
		}

		#endregion

		#region Received packets

		// The packets received so far, oldest first, with the server ("master"/"table") that got each.
		public KeyValuePair<string, Packet>[] Received
		{
			get { lock (sync) return received.ToArray(); }
		}

		public T[] ReceivedPackets<T>() where T : Packet
		{
			return Received.Select(r => r.Value).OfType<T>().ToArray();
		}

		// The auth requests received so far (path and query).
		public string[] AuthRequests
		{
			get { lock (sync) return authRequests.ToArray(); }
		}

		void Print(string line)
		{
			lock (log)
				log.WriteLine(line);
		}

		#endregion

		#region Auth (HTTP)

		void ServeAuth(TcpClient tcp)
		{
			using (tcp)
			{
				try
				{
					NetworkStream stream = tcp.GetStream();
					var reader = new StreamReader(stream, Encoding.ASCII);
					string requestLine = reader.ReadLine();
					while (!string.IsNullOrEmpty(reader.ReadLine())) { }
					if (requestLine == null)
						return;
					string target = requestLine.Split(' ')[1];
					Dictionary<string, string> query = ParseQuery(target);
					lock (sync)
						authRequests.Add(target);
					Print("{\"from\":\"auth\",\"request\":\"" + target.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"}");

					string body = AuthReply ?? Login(query);
					byte[] bytes = Encoding.UTF8.GetBytes(body);
					byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: application/json\r\nContent-Length: " + bytes.Length + "\r\nConnection: close\r\n\r\n");
					stream.Write(head, 0, head.Length);
					stream.Write(bytes, 0, bytes.Length);
				}
				catch (Exception e)
				{
					Print("auth: " + e.Message);
				}
			}
		}

		static Dictionary<string, string> ParseQuery(string target)
		{
			var query = new Dictionary<string, string>();
			int q = target.IndexOf('?');
			if (q < 0)
				return query;
			foreach (string pair in target.Substring(q + 1).Split('&'))
			{
				int eq = pair.IndexOf('=');
				if (eq > 0)
					query[Uri.UnescapeDataString(pair.Substring(0, eq))] = Uri.UnescapeDataString(pair.Substring(eq + 1));
			}
			return query;
		}

		// One account per device id; a new token for each login.
		string Login(Dictionary<string, string> query)
		{
			string deviceId;
			if (!query.TryGetValue("device_id", out deviceId) || deviceId.Length == 0)
				return "{\"success\":false,\"error\":\"missing device_id\"}";
			long accountId;
			string token = Guid.NewGuid().ToString("N");
			lock (sync)
			{
				if (!accountsByDevice.TryGetValue(deviceId, out accountId))
				{
					accountId = 1000 + accountsByDevice.Count;
					accountsByDevice[deviceId] = accountId;
				}
				masterTokens[accountId] = token;
			}
			return "{\"success\":true,\"account_id\":\"" + accountId + "\",\"auth_token\":\"" + token + "\",\"update\":false,"
				+ "\"master_server_ip\":\"" + HOST + "\",\"master_server_host\":\"" + HOST + "\","
				+ "\"master_server_port\":\"" + MasterPort + "\",\"master_server_ws_port\":\"" + MasterPort + "\"}";
		}

		#endregion

		#region Master and table connections

		void Serve(TcpClient tcp, string kind)
		{
			var client = new Client(tcp, kind);
			lock (sync)
				clients.Add(client);
			Print(kind + ": client connected from " + tcp.Client.RemoteEndPoint);
			try
			{
				long now = NowMs();
				if (kind == "master")
					Send(client, new SM_MASTER_SERVER_INIT { serverTime = now });
				else
					Send(client, new SM_TABLE_SERVER_INIT { serverTime = now });

				byte[] packetBytes;
				while ((packetBytes = client.ReadFrame()) != null)
				{
					ByteBuffer buffer = ByteBuffer.allocate(packetBytes.Length);
					buffer.put(packetBytes);
					buffer.position(0);
					Packet packet = factory.CreatePacket(buffer);
					if (packet == null)
					{
						Print(kind + ": unknown packet id, " + packetBytes.Length + " bytes");
						continue;
					}
					lock (sync)
						received.Add(new KeyValuePair<string, Packet>(kind, packet));
					Print(PacketJson.Format(kind, packet));
					Answer(client, packet);
				}
			}
			catch (Exception e)
			{
				if (running)
					Print(kind + ": " + e.Message);
			}
			finally
			{
				lock (sync)
					clients.Remove(client);
				client.Close();
				Print(kind + ": client disconnected");
			}
		}

		void Answer(Client client, Packet packet)
		{
			if (packet is CM_ENABLE_STREAM_COMPRESSION)
			{
				// Everything after this packet is compressed.
				Send(client, new SM_STREAM_COMPRESSION_ENABLED(), true);
			}
			else if (packet is CM_MASTER_AUTH)
			{
				var auth = (CM_MASTER_AUTH)packet;
				bool known;
				lock (sync)
					known = masterTokens.TryGetValue(auth.accountId, out string token) && token == auth.authToken;
				client.AccountId = auth.accountId;
				Send(client, new SM_MASTER_AUTH_RESPONSE { authResponse = known ? MasterAuthResponse.SUCCESS : MasterAuthResponse.FAILED });
				if (known)
				{
					foreach (string json in AfterLogin)
						Send(client, PacketJson.Parse(json, out string _));
					Send(client, new SM_GAME_STATE { gameState = GameState.LOBBY });
				}
			}
			else if (packet is CM_TABLE_AUTH)
			{
				var auth = (CM_TABLE_AUTH)packet;
				bool known;
				lock (sync)
					known = tableTokens.TryGetValue(auth.playerId, out string token) && token == auth.authToken;
				client.AccountId = auth.playerId;
				Send(client, new SM_TABLE_AUTH_RESPONSE { authResponse = known ? TableAuthResponse.SUCCESS : TableAuthResponse.INVALID_REQUEST });
			}
			else if (packet is MASTER_PING)
			{
				Send(client, new MASTER_PONG { timeMs = NowMs() });
			}
			else if (packet is TABLE_PING)
			{
				Send(client, new TABLE_PONG { timeMs = NowMs() });
			}
			else if (packet is CM_PLAY || packet is CM_PLAY_CHALLENGE || packet is CM_PLAY_TOURNAMENT)
			{
				string token = Guid.NewGuid().ToString("N");
				lock (sync)
					tableTokens[client.AccountId] = token;
				Send(client, new SM_PLAY_RESPONSE { authToken = token, publicIP = HOST, localIP = HOST, publicHostname = HOST, port = TablePort, wsPort = TablePort });
			}
		}

		static long NowMs()
		{
			return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalMilliseconds;
		}

		#endregion

		#region Sending

		// Sends one JSON line's packet: to the table clients for a TSPacket, else to the master clients
		// ("to":"master"/"table" picks). Returns how many clients got it.
		public int Send(string json)
		{
			string to;
			Packet packet = PacketJson.Parse(json, out to);
			return Send(packet, to);
		}

		public int Send(Packet packet, string to = null)
		{
			string kind = to ?? (packet is TSPacket ? "table" : "master");
			Client[] targets;
			lock (sync)
				targets = clients.Where(c => c.Kind == kind).ToArray();
			foreach (Client client in targets)
				Send(client, packet);
			if (targets.Length == 0)
				Print("no " + kind + " client to send " + packet.GetType().Name + " to");
			return targets.Length;
		}

		void Send(Client client, Packet packet, bool thenCompress = false)
		{
			ByteBuffer buffer = ByteBuffer.allocate(short.MaxValue);
			packet.SetPacketId(factory.GetPacketId(packet));
			packet.WritePacketBody(protocol, buffer, factory);
			byte[] body = new byte[buffer.Position];
			Array.Copy(buffer.array(), body, body.Length);
			try
			{
				client.WriteFrame(body, thenCompress);
			}
			catch (Exception e)
			{
				Print(client.Kind + ": failed to send " + packet.GetType().Name + ": " + e.Message);
			}
		}

		#endregion

		class Client
		{
			public readonly string Kind;
			public long AccountId;
			readonly TcpClient tcp;
			readonly NetworkStream stream;
			readonly object writeLock = new object();
			MemoryStream compressedOut;
			ZLibStream deflater;

			public Client(TcpClient tcp, string kind)
			{
				this.tcp = tcp;
				Kind = kind;
				stream = tcp.GetStream();
			}

			// [size incl. these 2 bytes, big-endian][bytes], the bytes compressed once compression is on
			// (thenCompress turns it on after this frame).
			public void WriteFrame(byte[] body, bool thenCompress)
			{
				lock (writeLock)
				{
					if (deflater != null)
					{
						compressedOut.SetLength(0);
						deflater.Write(body, 0, body.Length);
						deflater.Flush();
						body = compressedOut.ToArray();
					}
					int size = body.Length + 2;
					if (size > short.MaxValue)
						throw new InvalidOperationException("packet too large: " + size);
					byte[] frame = new byte[size];
					frame[0] = (byte)(size >> 8);
					frame[1] = (byte)size;
					Array.Copy(body, 0, frame, 2, body.Length);
					stream.Write(frame, 0, frame.Length);
					if (thenCompress && deflater == null)
					{
						compressedOut = new MemoryStream();
						deflater = new ZLibStream(compressedOut, CompressionLevel.Fastest, true);
					}
				}
			}

			// The next packet's bytes (without the size), or null at the end of the stream.
			public byte[] ReadFrame()
			{
				byte[] head = ReadExactly(2);
				if (head == null)
					return null;
				int size = ((head[0] << 8) | head[1]) - 2;
				return size < 0 ? null : ReadExactly(size);
			}

			byte[] ReadExactly(int count)
			{
				byte[] bytes = new byte[count];
				int read = 0;
				while (read < count)
				{
					int n = stream.Read(bytes, read, count - read);
					if (n <= 0)
						return null;
					read += n;
				}
				return bytes;
			}

			public void Close()
			{
				try
				{
					tcp.Close();
				}
				catch (Exception)
				{
				}
			}
		}
	}
}
