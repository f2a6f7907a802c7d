/*
 * Lists the rewards a fishbowl holds as a count followed by nested FishBowlOpenReward packets,
 * each behind its own length prefix. It then runs the MSPacket base step.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class FishbowlContent : MSPacket 
	{
		public FishBowlOpenReward[] rewards;
		
		public FishbowlContent() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.rewards = new FishBowlOpenReward[(int)buffer.getShort()];
			for(int i = 0; i < this.rewards.Length; i++)
			{
				int len = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				// The cast assumes the factory builds a FishBowlOpenReward from the buffer; any
				// other packet type makes this cast throw InvalidCastException.
				this.rewards[i] = (FishBowlOpenReward)pf.CreatePacket(buffer, null);
				buffer.position(pos + len);
			}

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, this.rewards.Length);
			for(int i = 0; i < this.rewards.Length; i++)
			{
				// A length slot, filled in once the nested body is written.
				protocol.WriteShort(buffer, 0);
				// Each element must be non-null, since its methods are called on it directly.
				this.rewards[i].SetPacketId(pf.GetPacketId(this.rewards[i]));
				this.rewards[i].WriteNestedPacketBody(protocol, buffer, pf);
			}

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
