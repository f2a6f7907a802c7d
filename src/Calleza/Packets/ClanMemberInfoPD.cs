/*
 * Holds one clan member's row: id, name, leader flag, last online time and trophies. These are
 * written and read in exactly that order before the base packet data.
 */
using System;

namespace Calleza.Packets
{
	public class ClanMemberInfoPD : MSPacket
	{
		public long playerId;
		public string playerName;
		public bool isLeader;
		public long lastOnlineTimestamp;
		public int trophies;

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			playerId = protocol.ReadLong(buffer);
			playerName = protocol.ReadString(buffer);
			// The flag goes through the protocol's bool methods on both sides, so its width is
			// whatever those methods use.
			isLeader = protocol.ReadBool(buffer);
			lastOnlineTimestamp = protocol.ReadLong(buffer);
			trophies = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteLong(buffer, playerId);
			protocol.WriteString(buffer, playerName);
			protocol.WriteBool(buffer, isLeader);
			protocol.WriteLong(buffer, lastOnlineTimestamp);
			protocol.WriteInt(buffer, trophies);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
