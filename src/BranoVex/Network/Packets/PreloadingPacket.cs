namespace BranoVex.Network.Packets {

	/// <summary>
	/// Marks a packet that may be sent before the connection is authenticated (auth, ping).
	/// </summary>
	public interface PreloadingPacket {
	}
}
