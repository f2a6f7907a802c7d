/*
 * Describes one reward from opening a fishbowl: a FishBowlRewardType, a short value and an int
 * extra value, in that wire order ahead of the MSPacket base fields. FishbowlContent and
 * SM_OPEN_FISHBOWL_SLOT carry arrays of it as nested, length-prefixed packets that the factory
 * creates.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class FishBowlOpenReward : MSPacket 
	{
		public FishBowlRewardType type;
		public short value;
		public int extraValue;
		
		public FishBowlOpenReward() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.type = (FishBowlRewardType)protocol.ReadEnum(buffer, typeof(FishBowlRewardType));
			this.value = protocol.ReadShort(buffer);
			this.extraValue = protocol.ReadInt(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteByte(buffer, (byte)this.type);
			protocol.WriteShort(buffer, this.value);
			protocol.WriteInt(buffer, this.extraValue);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
