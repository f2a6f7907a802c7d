/*
 * Carries a forge id as an int followed by an item id and a count, both shorts, ahead of the base
 * class's data.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_DONATE_ITEM_FOR_CLAN_ITEM_FORGE : MSPacket 
	{
		public int forgeId;
		public short itemId;
		public short count;

		public CM_DONATE_ITEM_FOR_CLAN_ITEM_FORGE() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			forgeId = protocol.ReadInt(buffer);
			// itemId and count are both shorts, so their order must match WritePacketData exactly
			// or they swap without any parse error.
			itemId = protocol.ReadShort(buffer);
			count = protocol.ReadShort(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, forgeId);
			protocol.WriteShort(buffer, itemId);
			protocol.WriteShort(buffer, count);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
