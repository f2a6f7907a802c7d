/*
 * Field-free event; its type alone carries the table-server reconnection outcome.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Network.Event {
	
	public class EventTableServerReconnectionGaveUp : DispatchedEvent {

		public EventTableServerReconnectionGaveUp() {}
	}
}
