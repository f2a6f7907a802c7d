/*
 * Unity variant of the socket wrapper that connects synchronously and registers itself with the
 * global event dispatcher. A failed connect is only logged, and the result callback is handed to
 * OnConnected either way.
 */
using System.Net;
using System.Net.Sockets;
using MilaDex.BranoVex.Network;
using UnityEngine;
using System;
using BranoVex.EventDispatcher;
using BranoVex.EventDispatcher.Unity.UnityEventListeners;
using BranoVex.Network.Packets;

namespace BranoVex.Network {

	public class DotNetSocketWrapperUnity : DotNetSocketWrapper {
		
		private bool initializedSyncronousSockets;

		public DotNetSocketWrapperUnity(System.Net.Sockets.Socket socket, PacketReceivedService packetReceivedService) : base(socket, packetReceivedService) {
			GlobalEventDispatcher.GED.AddEventListener(this);
		}

		public override void Connect(IPEndPoint ipEndPoint, Action<bool> OnConnectedResult) {
			try {
				socket.Connect(ipEndPoint);
				if (!initializedSyncronousSockets) {
					Debug.Log("Socket: Initialized Syncronous Socket Processor...");
					initializedSyncronousSockets = true;
				}
				
			} catch(Exception e) {
				Debug.LogError("Socket: Failed to start syncronous socket connection: " + e);
			}

			OnConnected(OnConnectedResult);
		}

		private void ProcessSyncronousSocketRead() {
			// Checking Available first keeps Receive from blocking the calling thread when no
			// bytes are waiting.
			if(socket != null && socket.Connected && socket.Available > 0) {
				ReadStateObject readStateObject = new ReadStateObject();
				var readBuffer = readStateObject.ReadBuffer;
				// Each read gets a fresh ReadStateObject and fills its backing array from index 0
				// up to capacity.
				int bytesRead = socket.Receive(readBuffer.array(), 0, readBuffer.Capacity, SocketFlags.None);
				ReadByteBuffer(bytesRead, readBuffer, readStateObject);
			}
		}
	}
}
