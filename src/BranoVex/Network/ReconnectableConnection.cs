using System;
using System.Collections.Generic;
using System.Net;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using UnityEngine;
using Debug = BranoVex.Util.Debug;

namespace BranoVex.Network {

	/// <summary>
	/// A connection to one server end point that comes back by itself: when the socket drops, it
	/// connects again to the last end point, every RECONNECTION_DELAY_MS, and gives up after
	/// MAX_RECONNECTION_TRIES failed tries. Socket callbacks arrive on pool threads; they are handed
	/// over to the main thread and run on the next UnityUpdateEvent (the subclass joins the GED), so
	/// every event here is raised on the main thread.
	/// </summary>
	public abstract class ReconnectableConnection {

		private const int MAX_RECONNECTION_TRIES = 3;
		private const int RECONNECTION_DELAY_MS = 2000;

		public event Action OnReconnectionGaveUp;
		public event Action OnJustDisconnectedEvent;
		public event Action OnReconnectionEvent;
		/// <summary>
		/// The socket is connected, on the first connection and after each reconnection.
		/// </summary>
		public event Action OnConnectedEvent;
		/// <summary>
		/// A connection attempt failed (refused or timed out).
		/// </summary>
		public event Action OnConnectFailedEvent;

		public string Hostname { get; set; }
		public int Port { get; set; }
		public IPAddress IpAddress { get; set; }
		/// <summary>
		/// Stops the automatic reconnection; an explicit ConnectToLastEndPoint still connects.
		/// </summary>
		public bool IsReconnectBlocked { get; set; }
		/// <summary>
		/// True when the current connection was made by the reconnection, not by ConnectToLastEndPoint.
		/// </summary>
		public bool IsReconnection { get; private set; }

		public bool Connected { get { return isConnected && socket != null && socket.Connected; } }
		public long BytesSent { get { return bytesSentBefore + (socket != null ? socket.BytesSent : 0); } }
		public long BytesReceived { get { return bytesReceivedBefore + (socket != null ? socket.BytesReceived : 0); } }

		protected readonly string name;
		protected readonly IProtocol protocol;
		protected readonly IPacketFactory packetFactory;
		private readonly SocketProvider socketProvider;
		private readonly ByteBuffer sendBuffer = ByteBuffer.allocate(Int16.MaxValue);
		private readonly List<Action> mainThreadActions = new List<Action>();

		private Socket socket;
		private bool isConnected;
		private bool isConnecting;
		private float connectStartTime;
		private int reconnectionTries;
		private float nextReconnectionTime = float.MaxValue;
		private long bytesSentBefore;
		private long bytesReceivedBefore;

		protected ReconnectableConnection(IProtocol protocol, IPacketFactory packetFactory, SocketProvider socketProvider, string name) {
			this.protocol = protocol;
			this.packetFactory = packetFactory;
			this.socketProvider = socketProvider;
			this.name = name;
		}

		public void SetReconnectionBlocked(bool blocked) {
			IsReconnectBlocked = blocked;
		}

		/// <summary>
		/// Connects to Hostname/IpAddress and Port as they are set now, dropping any current socket.
		/// </summary>
		public void ConnectToLastEndPoint() {
			reconnectionTries = 0;
			nextReconnectionTime = float.MaxValue;
			IsReconnection = false;
			BeginConnect();
		}

		/// <summary>
		/// The browser build drops its socket while the tab is hidden; back on the tab, it connects again.
		/// </summary>
		public void FocusOnWindowTab(bool focused) {
			if(focused && !Connected && !isConnecting && IpAddress != null) {
				ConnectToLastEndPoint();
			}
		}

		/// <summary>
		/// Closes the connection on purpose: no reconnection follows.
		/// </summary>
		public void Disconnect() {
			reconnectionTries = 0;
			nextReconnectionTime = float.MaxValue;
			bool wasConnected = isConnected;
			CloseSocket();
			if(wasConnected) {
				Debug.Log(name + ": disconnected");
				if(OnJustDisconnectedEvent != null) {
					OnJustDisconnectedEvent();
				}
			}
		}

		/// <summary>
		/// Writes the packet as the receive side reads it: a 2-byte size that counts itself, then the
		/// packet id and data, encrypted with Server.CryptContext.
		/// </summary>
		public bool SendPacket(Packet packet) {
			if(!Connected) {
				Debug.LogWarning(name + ": not connected, dropped " + packet.GetType().Name);
				return false;
			}

			packet.SetPacketId(packetFactory.GetPacketId(packet));
			sendBuffer.clear();
			sendBuffer.position(2);
			packet.WritePacketBody(protocol, sendBuffer, packetFactory);
			int size = sendBuffer.Position;

			sendBuffer.limit(size);
			sendBuffer.position(2);
			Server.CryptContext.encrypt(sendBuffer.slice());
			sendBuffer.position(0);
			sendBuffer.putShort((short)size);

			try {
				socket.Send(sendBuffer.array(), 0, size);
			} catch(Exception e) {
				Debug.LogWarning(name + ": failed to send " + packet.GetType().Name + ": " + e.Message);
				return false;
			}
			return true;
		}

		private void BeginConnect() {
			CloseSocket();
			if(IpAddress == null) {
				Debug.LogWarning(name + ": no end point to connect to");
				return;
			}

			Socket newSocket = socketProvider.CreateSocket();
			socket = newSocket;
			isConnecting = true;
			connectStartTime = Time.realtimeSinceStartup;
			newSocket.OnDisconnectedFromServer += () => RunOnMainThread(() => OnSocketDisconnected(newSocket));
			Debug.Log(name + ": connecting to " + Hostname + " " + IpAddress + ":" + Port);
			newSocket.BeginConnect(new IPEndPoint(IpAddress, Port), connected => RunOnMainThread(() => OnConnectResult(newSocket, connected)));
		}

		private void OnConnectResult(Socket connectedSocket, bool connected) {
			if(connectedSocket != socket) {
				return;
			}

			isConnecting = false;
			if(connected) {
				isConnected = true;
				reconnectionTries = 0;
				Debug.Log(name + ": connected to " + IpAddress + ":" + Port);
				if(OnConnectedEvent != null) {
					OnConnectedEvent();
				}
			} else {
				OnConnectFailed();
			}
		}

		private void OnConnectFailed() {
			Debug.LogWarning(name + ": couldn't connect to " + IpAddress + ":" + Port);
			CloseSocket();
			if(OnConnectFailedEvent != null) {
				OnConnectFailedEvent();
			}
			TryReconnection();
		}

		private void OnSocketDisconnected(Socket disconnectedSocket) {
			if(disconnectedSocket != socket) {
				return;
			}

			bool wasConnected = isConnected;
			CloseSocket();
			Debug.LogWarning(name + ": connection lost");
			if(wasConnected && OnJustDisconnectedEvent != null) {
				OnJustDisconnectedEvent();
			}
			TryReconnection();
		}

		private void TryReconnection() {
			if(IsReconnectBlocked) {
				Debug.Log(name + ": reconnection is blocked");
				return;
			}

			if(reconnectionTries >= MAX_RECONNECTION_TRIES) {
				reconnectionTries = 0;
				Debug.LogWarning(name + ": reconnection gave up after " + MAX_RECONNECTION_TRIES + " tries");
				if(OnReconnectionGaveUp != null) {
					OnReconnectionGaveUp();
				}
				return;
			}

			reconnectionTries++;
			nextReconnectionTime = Time.realtimeSinceStartup + RECONNECTION_DELAY_MS / 1000f;
		}

		private void CloseSocket() {
			isConnected = false;
			isConnecting = false;
			if(socket != null) {
				Socket oldSocket = socket;
				socket = null;
				bytesSentBefore += oldSocket.BytesSent;
				bytesReceivedBefore += oldSocket.BytesReceived;
				if(oldSocket.Connected) {
					oldSocket.Shutdown();
				}
				oldSocket.Close();
			}
		}

		private void RunOnMainThread(Action action) {
			lock(mainThreadActions) {
				mainThreadActions.Add(action);
			}
		}

		/// <summary>
		/// GED Event: runs the socket results handed over since the last frame, then the connect
		/// timeout and the next reconnection try.
		/// </summary>
		[EventListener]
		protected void OnConnectionUpdate(UnityUpdateEvent updateEvent) {
			Action[] actions = null;
			lock(mainThreadActions) {
				if(mainThreadActions.Count > 0) {
					actions = mainThreadActions.ToArray();
					mainThreadActions.Clear();
				}
			}
			if(actions != null) {
				foreach(Action action in actions) {
					action();
				}
			}

			if(isConnecting && (Time.realtimeSinceStartup - connectStartTime) * 1000 > ConnectionSettings.CONNECTION_TIMEOUT) {
				OnConnectFailed();
			}

			if(Time.realtimeSinceStartup >= nextReconnectionTime) {
				nextReconnectionTime = float.MaxValue;
				if(!IsReconnectBlocked) {
					Debug.Log(name + ": reconnecting, try " + reconnectionTries + " of " + MAX_RECONNECTION_TRIES);
					if(OnReconnectionEvent != null) {
						OnReconnectionEvent();
					}
					BeginConnect();
					IsReconnection = true;
				}
			}
		}
	}
}
