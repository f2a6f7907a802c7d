/*
 * Describes one clan returned by a search: id, name, description, whether it is open, level,
 * trophies, and member count against limit. Read and write list the same eight fields in the same
 * order and then hand over to the base class.
 */
using System;

namespace Calleza.Packets
{
	public class ClanSearchResultEntryPD : MSPacket
	{
		public long id;
		public string name;
		public string description;
		public bool open;
		public sbyte clanLevel;
		public int trophies;
		public short clanMemberCnt;
		public short clanMemberLimit;

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			id = protocol.ReadLong(buffer);
			name = protocol.ReadString(buffer);
			description = protocol.ReadString(buffer);
			// The open flag sits between the description string and the level byte; it is the one
			// field this layout adds over ClanInvitationPD.
			open = protocol.ReadBool(buffer);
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
			protocol.WriteBool(buffer, open);
			protocol.WriteSByte(buffer, clanLevel);
			protocol.WriteInt(buffer, trophies);
			protocol.WriteShort(buffer, clanMemberCnt);
			protocol.WriteShort(buffer, clanMemberLimit);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
