/*
 * Carries one int donated gold amount, read and written through the protocol before the base class
 * data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_NEXT_CLAN_LEVEL_GOLD_UPDATE)]
	public class SM_NEXT_CLAN_LEVEL_GOLD_UPDATE : MSPacket {
		/// <summary>
		/// A 32-bit int, so amounts above 2147483647 cannot be sent.
		/// </summary>
		public int newDonatedGold;

		public SM_NEXT_CLAN_LEVEL_GOLD_UPDATE() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			newDonatedGold = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteInt(buffer, newDonatedGold);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
