/*
 * Daily reward data. SM_DAILY_REWARD holds a nested config, then consecutive login days and the
 * reward amount. The config holds three int bonuses and a short-counted array of nested day
 * entries, each an int day and a long bonus. Every nested packet is read through the factory
 * inside a short length prefix, and the position is then reset to the block's end. On write, each
 * nested packet gets its id from the factory before its body.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
	public class DailyRewardConfigPacketData : Packet
	{
		public int baseDailyBonus;
		public int fbFanpageLikeBonus;
		public int fbConnectBonus;
		public DayConfigPacketData[] daysBonus;

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			baseDailyBonus = protocol.ReadInt(buffer);
			fbFanpageLikeBonus = protocol.ReadInt(buffer);
			fbConnectBonus = protocol.ReadInt(buffer);

			daysBonus = new DayConfigPacketData[buffer.getShort()];
			for (int i = 0; i < daysBonus.Length; i++)
			{
				// Each day entry is framed separately. Example: prefix 12 read with the position
				// at 40 leaves the next prefix to be read at 52.
				int optLength = protocol.ReadShort(buffer);
				int oldPos = buffer.Position;
				daysBonus[i] = (DayConfigPacketData)pf.CreatePacket(buffer, null);
				buffer.position(oldPos + optLength);
			}
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, baseDailyBonus);
			protocol.WriteInt(buffer, fbFanpageLikeBonus);
			protocol.WriteInt(buffer, fbConnectBonus);

			protocol.WriteShort(buffer, daysBonus.Length);
			for (int i = 0; i < daysBonus.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				// The id must be set from the factory before the nested body is written.
				daysBonus[i].SetPacketId(pf.GetPacketId(daysBonus[i]));
				daysBonus[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
		}
	}

	public class DayConfigPacketData : Packet
	{
		public int day;
		public long bonus;

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			day = protocol.ReadInt(buffer);
			bonus = protocol.ReadLong(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, day);
			protocol.WriteLong(buffer, bonus);
		}
	}

	public class SM_DAILY_REWARD : Packet
	{
		public DailyRewardConfigPacketData config;
		public int consecutiveLoginDays;
		public long rewardChipsAmount;

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Same length-prefixed framing as the day entries, here for the whole config block.
			int optLength = protocol.ReadShort(buffer);
			int oldPos = buffer.Position;
			config = (DailyRewardConfigPacketData)pf.CreatePacket(buffer, null);
			buffer.position(oldPos + optLength);
			
			// These fields follow the config block, so they depend on the position reset above.
			consecutiveLoginDays = protocol.ReadInt(buffer);
			rewardChipsAmount = protocol.ReadLong(buffer);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, 0);
			config.SetPacketId(pf.GetPacketId(config));
			config.WriteNestedPacketBody(protocol, buffer, pf);
			
			protocol.WriteInt(buffer, consecutiveLoginDays);
			protocol.WriteLong(buffer, rewardChipsAmount);
		}
	}
}
