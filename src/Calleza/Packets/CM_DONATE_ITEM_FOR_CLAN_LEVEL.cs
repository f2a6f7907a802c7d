/*
 * Carries an item id and a count, both shorts, in that order before the base class's data on both
 * read and write.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_DONATE_ITEM_FOR_CLAN_LEVEL : MSPacket 
	{
		public short itemId;
		public short count;

		public CM_DONATE_ITEM_FOR_CLAN_LEVEL() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			itemId = protocol.ReadShort(buffer);
			// count is a short, so it ranges from -32768 to 32767 and is not checked for sign
			// here.
			count = protocol.ReadShort(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, itemId);
			protocol.WriteShort(buffer, count);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
