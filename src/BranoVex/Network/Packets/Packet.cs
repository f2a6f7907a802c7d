using BranoVex.Network.Buffer;

namespace BranoVex.Network.Packets {
	public abstract class Packet {

		internal PacketId PacketId;

		protected Packet() {}


		protected abstract void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf);

		public void SetPacketId(PacketId packetId) {
			PacketId = packetId;
		}

		internal void ReadPacket(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			ReadPacketData(protocol, buffer, pf);
		}

		protected abstract void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf);

		internal void WritePacket(IProtocol protocol, ByteBuffer byteBuffer, IPacketFactory pf) {
			WritePacketData(protocol, byteBuffer, pf);
		}

		/// <summary>
		/// The id goes before the data, matching CreatePacket, which reads the id first.
		/// </summary>
		public void WritePacketBody(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WritePacketId(buffer, PacketId.Id);
			WritePacketData(protocol, buffer, pf);
		}

		/// <summary>
		/// Writes the body of a packet nested in another and fills the short length slot written just
		/// before it, by which the reader skips to the next field.
		/// </summary>
		public void WriteNestedPacketBody(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			int start = buffer.Position;
			WritePacketBody(protocol, buffer, pf);
			int end = buffer.Position;
			// The caller must have reserved two bytes just before start.
			buffer.position(start - 2);
			// The length covers the id and data but not the slot. A 2-byte id with 10 data bytes
			// writes 12.
			protocol.WriteShort(buffer, end - start);
			buffer.position(end);
		}
	}
}
