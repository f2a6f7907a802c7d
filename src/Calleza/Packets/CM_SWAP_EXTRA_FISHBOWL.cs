/*
 * Sends one signed-byte slot id ahead of the base MSPacket fields, the same layout as the open and
 * speed-up slot packets. The factory maps this type to 64068, so keep read and write in step.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

using Calleza.Enums;

namespace Calleza.Packets
{
	public class CM_SWAP_EXTRA_FISHBOWL : MSPacket
	{
		public sbyte slotId;

		// Default constructor for reflection
		public CM_SWAP_EXTRA_FISHBOWL()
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
