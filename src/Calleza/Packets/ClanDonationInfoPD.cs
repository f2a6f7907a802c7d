/*
 * Describes one donated item's progress as three shorts ahead of the base data: the item id, the
 * donated count and the required count. It also appears nested in ClanForgePD's ingredients list,
 * where each instance is framed by its own length.
 */
using System;

namespace Calleza.Packets
{
	public class ClanDonationInfoPD : MSPacket
	{
		public short itemId;
		public short donatedCount;
		public short requiredCount;

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			itemId = protocol.ReadShort(buffer);
			donatedCount = protocol.ReadShort(buffer);
			requiredCount = protocol.ReadShort(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteShort(buffer, itemId);
			protocol.WriteShort(buffer, donatedCount);
			protocol.WriteShort(buffer, requiredCount);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
