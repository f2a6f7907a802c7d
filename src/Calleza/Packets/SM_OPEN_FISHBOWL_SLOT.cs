/*
 * Reports the result of opening a slot: the slot id, the fishbowl template id, a
 * FishBowlOpenResult and the rewards granted, in that order before the MSPacket base. The rewards
 * use the same nested, length-prefixed FishBowlOpenReward form as FishbowlContent.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_OPEN_FISHBOWL_SLOT : MSPacket 
	{
		public sbyte slotId;
		public short fishbowlTemplateId;
		public FishBowlOpenResult result;
		public FishBowlOpenReward[] rewards;
		
		public SM_OPEN_FISHBOWL_SLOT() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.slotId = protocol.ReadSByte(buffer);
			this.fishbowlTemplateId = protocol.ReadShort(buffer);
			this.result = (FishBowlOpenResult)protocol.ReadEnum(buffer, typeof(FishBowlOpenResult));
			// The count comes after the result; a zero count yields an empty rewards array, and
			// the base fields follow at once.
			this.rewards = new FishBowlOpenReward[(int)buffer.getShort()];
			for(int i = 0; i < this.rewards.Length; i++)
			{
				int len = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				this.rewards[i] = (FishBowlOpenReward)pf.CreatePacket(buffer, null);
				buffer.position(pos + len);
			}

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteSByte(buffer, this.slotId);
			protocol.WriteShort(buffer, this.fishbowlTemplateId);
			protocol.WriteByte(buffer, (byte)this.result);
			// rewards must be non-null; send an empty array when there is nothing to grant.
			protocol.WriteShort(buffer, this.rewards.Length);
			for(int i = 0; i < this.rewards.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				this.rewards[i].SetPacketId(pf.GetPacketId(this.rewards[i]));
				this.rewards[i].WriteNestedPacketBody(protocol, buffer, pf);
			}

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
