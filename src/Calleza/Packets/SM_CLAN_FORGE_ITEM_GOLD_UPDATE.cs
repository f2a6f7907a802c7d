/*
 * Updates the gold donated to one forge item, as an int forge id then an int gold total. Read and
 * write use the same order, and the MSPacket base fields come after.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CLAN_FORGE_ITEM_GOLD_UPDATE : MSPacket
	{
		public int forgeId;
		public int newDonatedGold;
		

		public SM_CLAN_FORGE_ITEM_GOLD_UPDATE()
		{
		}
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			forgeId = protocol.ReadInt(buffer);
			newDonatedGold = protocol.ReadInt(buffer);
			
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, forgeId);
			protocol.WriteInt(buffer, newDonatedGold);
			
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
