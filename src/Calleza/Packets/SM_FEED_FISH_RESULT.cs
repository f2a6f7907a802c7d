/*
 * Reports the outcome of feeding with the fish id, the item id and a FishFeedResult. The first two
 * fields are in the same order as CM_FEED_FISH, and the result takes the place of the count.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_FEED_FISH_RESULT : MSPacket 
	{
		public sbyte fishId;
		public short itemId;
		public FishFeedResult result;
		
		public SM_FEED_FISH_RESULT() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.fishId = protocol.ReadSByte(buffer);
			this.itemId = protocol.ReadShort(buffer);
			this.result = (FishFeedResult)protocol.ReadEnum(buffer, typeof(FishFeedResult));

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, this.fishId);
			protocol.WriteShort(buffer, this.itemId);
			// The result goes through a byte cast, so only FishFeedResult values 0 to 255
			// round-trip through ReadEnum.
			protocol.WriteByte(buffer, (byte)this.result);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
