/*
 * Carries a fish id, an item id and an item count as one message body. Reading and writing handle
 * the three fields in the same order, then pass the buffer on to the MSPacket base step.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_FEED_FISH : MSPacket 
	{
		public sbyte fishId;
		public short itemId;
		public short itemCnt;
		
		public CM_FEED_FISH() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.fishId = protocol.ReadSByte(buffer);
			this.itemId = protocol.ReadShort(buffer);
			this.itemCnt = protocol.ReadShort(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, this.fishId);
			protocol.WriteShort(buffer, this.itemId);
			protocol.WriteShort(buffer, this.itemCnt);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
