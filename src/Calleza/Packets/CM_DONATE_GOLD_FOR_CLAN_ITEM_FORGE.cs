/*
 * Carries a forge id and a gold amount, both ints, in that order before the base class's data on
 * both sides.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_DONATE_GOLD_FOR_CLAN_ITEM_FORGE : MSPacket 
	{
		public int forgeId;
		public int goldDonation;

		public CM_DONATE_GOLD_FOR_CLAN_ITEM_FORGE() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Both fields share the int type, so swapping these two lines would still parse but
			// silently exchange the values.
			forgeId = protocol.ReadInt(buffer);
			goldDonation = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, forgeId);
			protocol.WriteInt(buffer, goldDonation);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
