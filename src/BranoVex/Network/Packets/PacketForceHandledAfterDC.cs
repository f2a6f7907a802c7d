namespace BranoVex.Network.Packets {

	/// <summary>
	/// Marks a received packet that stays queued for handling when the others are dropped on a
	/// disconnect (connection closed).
	/// </summary>
	public interface PacketForceHandledAfterDC {
	}
}
