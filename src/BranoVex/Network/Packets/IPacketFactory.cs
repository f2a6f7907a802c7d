using BranoVex.Network.Buffer;
using BranoVex.Network.Crypto;

namespace BranoVex.Network.Packets {

	/// <summary>
	/// Makes packets from their ids: reads one from a buffer, and gives the id a packet type is
	/// registered under. APacketFactory implements it.
	/// </summary>
	public interface IPacketFactory {

		Packet CreatePacket(ByteBuffer readBuffer, CryptContext cryptContext = null);

		PacketId GetPacketId(Packet packet);
	}
}
