/*
 * Carries an item id and its new donated count, both shorts, read and written in that order ahead
 * of the base class data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_NEXT_CLAN_LEVEL_ITEM_UPDATE)]
	public class SM_NEXT_CLAN_LEVEL_ITEM_UPDATE : MSPacket {
		public short itemId;
		/// <summary>
		/// A short, so counts top out at 32767; larger totals cannot be represented here.
		/// </summary>
		public short newDonatedItemCnt;

		public SM_NEXT_CLAN_LEVEL_ITEM_UPDATE() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			itemId = protocol.ReadShort(buffer);
			newDonatedItemCnt = protocol.ReadShort(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteShort(buffer, itemId);
			protocol.WriteShort(buffer, newDonatedItemCnt);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
