/*
 * Table-server connection that adds one thing to its reconnecting base: when reconnection gives
 * up, it broadcasts EventTableServerReconnectionGaveUp on the global dispatcher, where it is also
 * registered as a listener.
 */
using BranoVex.EventDispatcher;
using BranoVex.Network.Event;
using BranoVex.Network.Packets;

namespace BranoVex.Network {

	public class TableServerConnection : ReconnectableConnection {

		public TableServerConnection(IProtocol protocol, IPacketFactory packetFactory, SocketProvider socketProvider) : base(protocol, packetFactory, socketProvider, "TableServer") {
			GlobalEventDispatcher.GED.AddEventListener(this);
			OnReconnectionGaveUp += OnServerReconnectionGaveUp;
		}

		private void OnServerReconnectionGaveUp() {
			GlobalEventDispatcher.GED.BroadcastEvent(new EventTableServerReconnectionGaveUp());
		}
	}
}
