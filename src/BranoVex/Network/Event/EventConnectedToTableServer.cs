/*
 * Field-free event whose type alone marks a table-server connection.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Network.Event {
	public class EventConnectedToTableServer : DispatchedEvent {

		public EventConnectedToTableServer() {}
	}
}
