namespace BranoVex.Network {

	/// <summary>
	/// Settings of the browser transport. Off on this platform: the TCP transport and its 2-byte size
	/// prefix are used.
	/// </summary>
	public class WebSocketWrapper {

		private static WebSocketWrapper instance;

		public static WebSocketWrapper Instance {
			get {
				if(instance == null) {
					instance = new WebSocketWrapper();
				}
				return instance;
			}
		}

		/// <summary>
		/// True only where the game talks to its servers through WebSockets (the browser build).
		/// </summary>
		public bool EnableWebSocket;

		/// <summary>
		/// The Facebook token the browser connection last logged in with.
		/// </summary>
		public string FacebookAccessToken;
	}
}
