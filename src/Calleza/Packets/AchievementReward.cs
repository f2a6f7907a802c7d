using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	/// <summary>
	/// The coins granted for one achievement; nested in SM_ACHIEVEMENT_REWARD.
	/// </summary>
	public class AchievementReward : Packet
	{
		public AchievementID id;
		public int chipsReward;

		public AchievementReward()
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.id = (AchievementID)protocol.ReadEnum(buffer, typeof(AchievementID));
			this.chipsReward = protocol.ReadInt(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			// The id takes one byte, matching the ReadEnum above.
			protocol.WriteByte(buffer, (byte)this.id);
			protocol.WriteInt(buffer, this.chipsReward);
		}
	}
}
