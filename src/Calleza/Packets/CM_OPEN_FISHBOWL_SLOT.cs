/*
 * Holds only a signed-byte fishbowl slot id, serialized ahead of the base MSPacket fields. The
 * factory registers it as 64060, and read and write must keep this same field order.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

using Calleza.Enums;

namespace Calleza.Packets
{
	public class CM_OPEN_FISHBOWL_SLOT : MSPacket
	{
		public sbyte slotId;

		// Default constructor for reflection
		public CM_OPEN_FISHBOWL_SLOT()
		{
		}


		override protected void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			slotId = protocol.ReadSByte(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		override protected void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, slotId);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
