/*
 * Wraps a .NET socket for asynchronous connecting, sending and receiving, and keeps running counts
 * of bytes in each direction. BeginConnect leads to OnConnected, which reports the result to the
 * caller's callback, marks the wrapper active and starts a receive loop into a ReadStateObject's
 * buffer. Each completed receive extends the buffer's limit by the bytes read and hands the state,
 * with one shared SocketContext, to the packet service. The receive is then started again while
 * the wrapper is active. A zero-byte read or a failed receive disconnects and raises
 * OnDisconnectedFromServer.
 */
using System;
using System.Net;
using System.Net.Sockets;
using MilaDex.BranoVex.Network;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Util;

namespace MilaDex.BranoVex.Network {
	
	public class DotNetSocketWrapper : global::BranoVex.Network.Socket {
		
		public long BytesReceived { get; private set; }

		public event Action OnDisconnectedFromServer;
		public long BytesSent { get; private set; }

		protected readonly System.Net.Sockets.Socket socket;
		protected readonly PacketReceivedService packetReceivedService;
		
		/// <summary>
		/// Volatile because receive callbacks read it on other threads while OnConnected,
		/// Disconnect and Close write it; once it is false, ReceiveCallback stops starting new
		/// reads.
		/// </summary>
		private volatile bool active;
		/// <summary>
		/// The same context object is passed to every HandleReceivedPacket call for this
		/// connection.
		/// </summary>
		private readonly SocketContext context = new SocketContext();

		public DotNetSocketWrapper(System.Net.Sockets.Socket socket, PacketReceivedService packetReceivedService) {
			this.socket = socket;
			this.packetReceivedService = packetReceivedService;
		}

		/// <summary>
		/// The caller's callback travels as the async state so OnConnected can cast it back; if
		/// starting the connect throws, the error is only logged and this method does not call the
		/// callback.
		/// </summary>
		public void BeginConnect(IPEndPoint endPoint, Action<bool> OnConnectedResult) {
			try {
				socket.BeginConnect(endPoint, OnConnected, OnConnectedResult);
			} catch(Exception e) {
				Debug.LogError("Excepton when beginning connection to " + endPoint + " e " + e.Message);
			}
			
		}

		public virtual void Connect(IPEndPoint ipEndPoint, Action<bool> onConnectedResult) {
			throw new NotSupportedException();
		}

		public void Connect(string url, Action<bool> onConnectedResult) {}

		public bool Connected {
			get {
				return socket.Connected;
			}
		}

		/// <summary>
		/// endIndex is exclusive, so the count is endIndex - startIndex: 4 to 10 sends 6 bytes.
		/// </summary>
		public void BeginSend(byte[] byteArray, int startIndex, int endIndex) {
			BytesSent += endIndex - startIndex;
			socket.BeginSend(byteArray, startIndex, endIndex - startIndex, 0, SendCallback, null);
		}

		public void Send(byte[] byteArray, int startIndex, int endIndex) {
			BytesSent += endIndex - startIndex;
			socket.Send(byteArray, startIndex, endIndex - startIndex, 0);
		}

		private void SendCallback(IAsyncResult result) {
			int bytesSent = socket.EndSend(result);
		}

		/// <summary>
		/// The cast of AsyncState depends on BeginConnect passing an Action&lt;bool&gt;; the first
		/// receive fills the buffer from offset 0 up to its full capacity.
		/// </summary>
		protected virtual void OnConnected(IAsyncResult result) {
			try {
				if(!result.AsyncWaitHandle.WaitOne(3000)) Debug.Log("Socket: Connect TimeOut");
				
				OnConnected((Action<bool>)result.AsyncState);
	
				if(socket.Connected) {
					var readStateObject = new ReadStateObject();
					var readBuffer = readStateObject.ReadBuffer;
					socket.BeginReceive(readBuffer.array(), 0, readBuffer.Capacity, 0, ReceiveCallback, readStateObject);
				}
				
				socket.EndConnect(result);
			} catch(Exception e) {
				Debug.Log("Socket: Error connecting to server: " + socket.RemoteEndPoint + " error: " + e);
			}
		}

		protected void OnConnected(Action<bool> ConnectedCallbacked) {
			Debug.Log("Socket: Connected " + socket.Connected + " hash: " + GetHashCode());
			// The receive loop goes on only while this flag stays true.
			active = socket.Connected;
			if(ConnectedCallbacked != null) {
				ConnectedCallbacked(socket.Connected);
			}
		}

		private void ReceiveCallback(IAsyncResult ar) {
			ReadStateObject readState = (ReadStateObject)ar.AsyncState;
			ByteBuffer readBuffer = readState.ReadBuffer;
			int bytesRead;
			try {
				bytesRead = socket.EndReceive(ar);
			} catch(Exception e) {
				// The socket was closed or reset: handled as the end of the connection.
				Debug.Log("Socket: receive ended: " + e.Message);
				bytesRead = 0;
			}
			ReadByteBuffer(bytesRead, readBuffer, readState);
			
			if(active) {
				try {
					SocketError error;
					// The next read is appended after Limit, so bytes already in the buffer stay
					// ahead of it: with capacity 1024 and limit 300, up to 724 bytes land at
					// offset 300.
					socket.BeginReceive(readBuffer.array(), readBuffer.Limit, readBuffer.Capacity - readBuffer.Limit, 0, out error, ReceiveCallback, readState);
				} catch(Exception e) {
					Debug.LogError("Socket: Error while executing socket.BeginReceive: " + e);
				}
			}
			
		}

		/// <summary>
		/// A positive count grows Limit, so 300 plus 200 bytes read gives 500; handler exceptions
		/// are logged so receiving can continue, and zero bytes counts as the server closing the
		/// connection.
		/// </summary>
		protected void ReadByteBuffer(int bytesRead, ByteBuffer readBuffer, ReadStateObject readStateObject) {
			BytesReceived += bytesRead;
			if(bytesRead > 0) {
				int endIndex = readBuffer.Limit + bytesRead;
				readBuffer.limit(endIndex);
			
				try {
					packetReceivedService.HandleReceivedPacket(readStateObject, context);
				} catch(Exception e) {
					Debug.Log("Error handling packet: " + e);
				}

			} else {
				Debug.Log("Socket: Received Disconnect Request from Server! Disconnecting...");
				Disconnect();
				if(OnDisconnectedFromServer != null)
					OnDisconnectedFromServer();
			}
		}

		public void Shutdown() {
			try {
				Debug.Log("Shutting down socket:" + socket.GetHashCode());
				socket.Shutdown(SocketShutdown.Both);
			} catch(Exception e) {
				Debug.LogWarning("Exception occured while shutting down socket: " + e);
			}
		}

		public void Disconnect(bool reuse = false) {
			try {
				Debug.Log("Disconnecting socket:" + socket.GetHashCode());
				// Cleared before the socket call so pending receives stop starting new reads even
				// if Disconnect throws.
				active = false;
				socket.Disconnect(reuse);				
			} catch(Exception e) {
				Debug.LogWarning("Exception occured while disconnecting socket: " + e);
			}
		}

		public void Close() {
			socket.Close();
			active = false;
		}
		/// <summary>
		/// Takes the hash from the wrapped socket, the same value logged by Shutdown and
		/// Disconnect.
		/// </summary>
		public override int GetHashCode() {
			return socket.GetHashCode();
		}
	}
}
