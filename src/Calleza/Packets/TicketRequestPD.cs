/*
 * Describes one ticket request: player id, player name, timestamp, and the received and maximum
 * ticket counts, written in that order before the base data. SM_TICKET_REQUEST_LIST and
 * SM_TICKET_REQUEST_UPDATE embed it as a length-prefixed nested packet.
 */
namespace Calleza.Packets {
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class TicketRequestPD : MSPacket {

        public long       playerId; // *
        public string       playerName; // *
        public long       timestamp; // *
        /// <summary>
        /// Both ticket counts are sbyte, so each must stay within -128 to 127.
        /// </summary>
        public sbyte       receivedTickets; // *
        public sbyte       maxTicketsToReceive; // *


        public TicketRequestPD() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
            this.playerId = protocol.ReadLong(buffer);
            this.playerName = protocol.ReadString(buffer);
            this.timestamp = protocol.ReadLong(buffer);
            this.receivedTickets = protocol.ReadSByte(buffer);
            this.maxTicketsToReceive = protocol.ReadSByte(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }
        /// <summary>
        /// The field order here must match ReadPacketData exactly, since fields are read back by
        /// position alone.
        /// </summary>
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
            protocol.WriteLong(buffer, this.playerId);
            protocol.WriteString(buffer, this.playerName);
            protocol.WriteLong(buffer, this.timestamp);
            protocol.WriteSByte(buffer, this.receivedTickets);
            protocol.WriteSByte(buffer, this.maxTicketsToReceive);
            base.WritePacketData(protocol, buffer, pf);

        }
    }
}
