namespace BranoVex.Network {

	/// <summary>
	/// Width of the packet id on the wire (see DefaultProtocol.ReadPacketId).
	/// </summary>
	public enum PacketIdType {
		BYTE,
		SHORT,
		INT
	}
}
