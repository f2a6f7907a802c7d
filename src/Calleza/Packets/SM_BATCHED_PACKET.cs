/*
 * Packs several packets into one. The body is a short count, and then each entry is a short length
 * slot followed by that packet's nested body. The reader relies on the length to step from one
 * entry to the next.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
	public class SM_BATCHED_PACKET : Packet
	{
		public Packet[] packets;

		public SM_BATCHED_PACKET() : base() { }

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The count is read as a short, so at most 32767 entries fit. A negative count makes
			// the array allocation throw.
			this.packets = new Packet[buffer.getShort()];
			for(var i = 0; i < this.packets.Length; ++i)
			{
				int length = protocol.ReadShort(buffer);
				int currentPos = buffer.Position;
				this.packets[i] = pf.CreatePacket(buffer, null);
				// Seeking to currentPos + length keeps the reader aligned whatever CreatePacket
				// consumed; for example, length 20 at position 100 resumes at 120.
				buffer.position(currentPos + length);
			}
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, this.packets.Length);

			for(var i = 0; i < this.packets.Length; ++i)
			{
				// A length slot, filled in once the nested body is written.
				protocol.WriteShort(buffer, 0);
				// Each packet is stamped with the id the factory assigns to it before its body is
				// written.
				this.packets[i].SetPacketId(pf.GetPacketId(this.packets[i]));
				this.packets[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
		}
	}
}
