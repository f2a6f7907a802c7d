using System;
using System.Net;

namespace BranoVex.Network {

	/// <summary>
	/// One transport to a game server, as the connections use it. DotNetSocketWrapper is the TCP one.
	/// </summary>
	public interface Socket {

		bool Connected { get; }
		long BytesSent { get; }
		long BytesReceived { get; }

		/// <summary>
		/// Raised, on the socket's own thread, when the server closes the connection.
		/// </summary>
		event Action OnDisconnectedFromServer;

		/// <summary>
		/// Connects in the background; the callback gets the result on the socket's thread.
		/// </summary>
		void BeginConnect(IPEndPoint endPoint, Action<bool> onConnectedResult);
		void Connect(IPEndPoint ipEndPoint, Action<bool> onConnectedResult);
		void Connect(string url, Action<bool> onConnectedResult);

		void BeginSend(byte[] byteArray, int startIndex, int endIndex);
		void Send(byte[] byteArray, int startIndex, int endIndex);

		void Shutdown();
		void Disconnect(bool reuse = false);
		void Close();
	}
}
