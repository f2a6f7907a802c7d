/*
 * Sets a new ClanItemForgeStatus for one forge item, sent as an int forge id followed by the
 * status.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_FORGE_ITEM_STATUS_UPDATE : MSPacket
	{
		public int forgeId;
		public Calleza.Enums.ClanItemForgeStatus newStatus;
		

		public SM_CLAN_FORGE_ITEM_STATUS_UPDATE()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			forgeId = protocol.ReadInt(buffer);
			newStatus = (Calleza.Enums.ClanItemForgeStatus)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ClanItemForgeStatus));
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, forgeId);
			// The status is narrowed to one byte on write and rebuilt by ReadEnum on read, so the
			// enum values must match on both ends.
			protocol.WriteByte(buffer, (byte)newStatus);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
