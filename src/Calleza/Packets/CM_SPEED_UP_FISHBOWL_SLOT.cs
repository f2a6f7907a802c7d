/*
 * Uses the same one-field layout as the open-slot packet: a signed-byte fishbowl slot id written
 * before the base MSPacket fields. It is registered as 64066, and read and write order must match.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

using Calleza.Enums;

namespace Calleza.Packets
{
	public class CM_SPEED_UP_FISHBOWL_SLOT : MSPacket
	{
		public sbyte slotId;

		// Default constructor for reflection
		public CM_SPEED_UP_FISHBOWL_SLOT()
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
