namespace BranoVex.Network.Packets {

	/// <summary>
	/// Turns what a socket received into packets and hands them to the methods marked
	/// [PacketListener]. APacketReceivedService implements it.
	/// </summary>
	public interface PacketReceivedService {

		void HandleReceivedPacket(ReadStateObject readStateObject, SocketContext socketContext);

		void RegisterPacketListeners(object objectInstance);

		void UnregisterPacketListeners(object objectInstance);

		void ExecuteReceivedPacketTask();

		void AllPacketReceiverIsReady();

		long PacketsReceived { get; }
	}
}
