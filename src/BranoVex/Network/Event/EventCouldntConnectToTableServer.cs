/*
 * Field-free event whose type alone marks a failed table-server connection.
 */
using BranoVex.EventDispatcher;

namespace BranoVex.Network.Event {
	
	public class EventCouldntConnectToTableServer : DispatchedEvent {

		public EventCouldntConnectToTableServer() {}
	}
}
