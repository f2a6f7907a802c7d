/*
 * Field-free event; listeners match on its type for table-server disconnection.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Network.Event {

	public class EventDisconnectedFromTableServer : DispatchedEvent {

		public EventDisconnectedFromTableServer() {}
	}
}
