/*
 * Carries the summary of a clan shown in an invitation: id, name, description, level, trophies,
 * and member count against limit. Read and write use the same fixed order ahead of the base data.
 */
using System;

namespace Calleza.Packets
{
	public class ClanInvitationPD : MSPacket
	{
		public long id;
		public string name;
		public string description;
		public sbyte clanLevel;
		public int trophies;
		public short clanMemberCnt;
		public short clanMemberLimit;

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			id = protocol.ReadLong(buffer);
			name = protocol.ReadString(buffer);
			description = protocol.ReadString(buffer);
			// clanLevel is a signed byte and trophies is an int; changing either width on one side
			// only would shift every later field.
			clanLevel = protocol.ReadSByte(buffer);
			trophies = protocol.ReadInt(buffer);
			clanMemberCnt = protocol.ReadShort(buffer);
			clanMemberLimit = protocol.ReadShort(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteLong(buffer, id);
			protocol.WriteString(buffer, name);
			protocol.WriteString(buffer, description);
			protocol.WriteSByte(buffer, clanLevel);
			protocol.WriteInt(buffer, trophies);
			protocol.WriteShort(buffer, clanMemberCnt);
			protocol.WriteShort(buffer, clanMemberLimit);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
