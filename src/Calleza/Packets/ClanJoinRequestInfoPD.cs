/*
 * Describes a request to join a clan: the player's id and name, their message, when it was sent,
 * their trophies and their last online time. Both methods walk the same six fields in the same
 * order and then defer to the base class.
 */
using System;

namespace Calleza.Packets
{
	public class ClanJoinRequestInfoPD : MSPacket
	{
		public long playerId;
		public string playerName;
		public string message;
		public long timestamp;
		public int trophies;
		public long lastOnlineTime;

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			playerId = protocol.ReadLong(buffer);
			playerName = protocol.ReadString(buffer);
			message = protocol.ReadString(buffer);
			// Two longs bracket the trophies int: timestamp comes before it and lastOnlineTime
			// after it.
			timestamp = protocol.ReadLong(buffer);
			trophies = protocol.ReadInt(buffer);
			lastOnlineTime = protocol.ReadLong(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteLong(buffer, playerId);
			protocol.WriteString(buffer, playerName);
			protocol.WriteString(buffer, message);
			protocol.WriteLong(buffer, timestamp);
			protocol.WriteInt(buffer, trophies);
			protocol.WriteLong(buffer, lastOnlineTime);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
