using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	/// <summary>
	/// The rewards of one challenge stage; nested in SM_CHALLENGE_INFO.rewards, one per stage.
	/// </summary>
	public class ChallengeStageRewards : Packet
	{
		public FishBowlReward[] rewards;

		public ChallengeStageRewards()
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.rewards = new FishBowlReward[buffer.getShort()];
			for (int i = 0; i < this.rewards.Length; i++)
			{
				// Each entry has its own length prefix; the next one starts at pos + length.
				int length = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				this.rewards[i] = (FishBowlReward)pf.CreatePacket(buffer, null);
				buffer.position(pos + length);
			}
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, this.rewards.Length);
			for (int i = 0; i < this.rewards.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				this.rewards[i].SetPacketId(pf.GetPacketId(this.rewards[i]));
				this.rewards[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
		}
	}
}
