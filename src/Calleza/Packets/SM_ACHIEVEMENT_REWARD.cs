using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	/// <summary>
	/// Rewards the server grants for achievements, each a length-prefixed nested AchievementReward.
	/// </summary>
	public class SM_ACHIEVEMENT_REWARD : MSPacket
	{
		public AchievementReward[] rewards;

		public SM_ACHIEVEMENT_REWARD()
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.rewards = new AchievementReward[buffer.getShort()];
			for (int i = 0; i < this.rewards.Length; i++)
			{
				// Each entry has its own length prefix; the next one starts at pos + length.
				int length = protocol.ReadShort(buffer);
				int pos = buffer.Position;
				this.rewards[i] = (AchievementReward)pf.CreatePacket(buffer, null);
				buffer.position(pos + length);
			}

			base.ReadPacketData(protocol, buffer, pf);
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

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
