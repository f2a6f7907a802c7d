/*
 * Carries one ticket request result enum, decoded by the protocol's enum reader and sent back as a
 * single byte, followed by the base class data in both directions.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_REQUEST_TICKET_FROM_CLAN_RESPONSE)]
	public class SM_REQUEST_TICKET_FROM_CLAN_RESPONSE : MSPacket {
		public Calleza.Enums.RequestTicketFromClanResult result;

		public SM_REQUEST_TICKET_FROM_CLAN_RESPONSE() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			result = (Calleza.Enums.RequestTicketFromClanResult)protocol.ReadEnum(buffer, typeof(Calleza.Enums.RequestTicketFromClanResult));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// Only underlying values 0 to 255 survive this byte cast unchanged.
			protocol.WriteByte(buffer, (byte)result);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
