/*
 * Updates the donated count of one ingredient on one forge item. The wire layout is an int forge
 * id, a short ingredient id and a short count, mirrored exactly by read and write and followed by
 * the MSPacket base fields.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_FORGE_ITEM_INGREDIENT_UPDATE : MSPacket
	{
		public int forgeId;
		public short ingredientId;
		public short newDonatedCount;
		

		public SM_CLAN_FORGE_ITEM_INGREDIENT_UPDATE()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			forgeId = protocol.ReadInt(buffer);
			ingredientId = protocol.ReadShort(buffer);
			newDonatedCount = protocol.ReadShort(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, forgeId);
			protocol.WriteShort(buffer, ingredientId);
			protocol.WriteShort(buffer, newDonatedCount);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
