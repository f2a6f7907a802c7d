/*
 * Reports a ticket donation outcome as a receiving player name followed by a result enum. The
 * string comes first and the enum is written as one byte, with the base class data after both.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_DONATE_TICKET_RESULT)]
	public class SM_DONATE_TICKET_RESULT : MSPacket {
		public string receivingPlayerName;
		public Calleza.Enums.DonateTicketResult result;

		public SM_DONATE_TICKET_RESULT() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			receivingPlayerName = protocol.ReadString(buffer);
			result = (Calleza.Enums.DonateTicketResult)protocol.ReadEnum(buffer, typeof(Calleza.Enums.DonateTicketResult));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// The name must precede the result byte because ReadPacketData reads them in that
			// order.
			protocol.WriteString(buffer, receivingPlayerName);
			protocol.WriteByte(buffer, (byte)result);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
