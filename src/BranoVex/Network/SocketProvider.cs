namespace BranoVex.Network {

	/// <summary>
	/// Makes a new transport for each connection attempt (a socket that failed or closed is not reused).
	/// </summary>
	public interface SocketProvider {

		Socket CreateSocket();
	}
}
