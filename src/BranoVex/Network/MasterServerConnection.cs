/*
 * Master-server connection that registers with the global dispatcher and rebroadcasts the base
 * class's reconnection-gave-up callback as an EventMasterServerReconnectionGaveUp.
 */
using BranoVex.EventDispatcher;
using BranoVex.Network.Event;
using BranoVex.Network.Packets;

namespace BranoVex.Network {

	public class MasterServerConnection : ReconnectableConnection {

		public MasterServerConnection(IProtocol protocol, IPacketFactory packetFactory, SocketProvider socketProvider) : base(protocol, packetFactory, socketProvider, "MasterServer") {
			GlobalEventDispatcher.GED.AddEventListener(this);
			OnReconnectionGaveUp += OnServerReconnectionGaveUp;
		}

		/// <summary>
		/// Resets the hostname and address to null and the port to 0.
		/// </summary>
		public void Clear() {
			Hostname = null;
			Port = 0;
			IpAddress = null;
		}

		private void OnServerReconnectionGaveUp() {
			GlobalEventDispatcher.GED.BroadcastEvent(new EventMasterServerReconnectionGaveUp());
		}
	}
}
