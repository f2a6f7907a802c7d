/*
 * Wraps one ticket request as a nested packet behind a short length prefix. It is decoded by the
 * packet factory on read, then written as prefix slot, nested id and body on send.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_NEW_TICKET_REQUEST)]
	public class SM_NEW_TICKET_REQUEST : MSPacket {
		public TicketRequestPD request;

		public SM_NEW_TICKET_REQUEST() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// The prefix counts the nested bytes that follow. A value of 20 means base data is
			// read starting 20 bytes after the saved position.
			int length = protocol.ReadShort(buffer);
			int n = buffer.Position;
			request = (TicketRequestPD)pf.CreatePacket(buffer, null);
			buffer.position(n + length);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// A length slot, filled in once the nested body is written.
			protocol.WriteShort(buffer, 0);
			request.SetPacketId(pf.GetPacketId(request));
			request.WriteNestedPacketBody(protocol, buffer, pf);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
