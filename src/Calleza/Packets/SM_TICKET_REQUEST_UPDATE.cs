/*
 * Carries a single updated TicketRequestPD as a length-prefixed nested packet ahead of the base
 * data, using the same framing as each element in SM_TICKET_REQUEST_LIST.
 */
namespace Calleza.Packets {
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_TICKET_REQUEST_UPDATE : MSPacket {

        public TicketRequestPD       updatedTicketRequest; // *

        public SM_TICKET_REQUEST_UPDATE() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
                int var_size = protocol.ReadShort(buffer);
                int  p = buffer.Position;
                this.updatedTicketRequest = (TicketRequestPD)pf.CreatePacket(buffer, null);
                // Jumping to p plus the length keeps the base data aligned no matter how much of
                // the nested body the factory consumed.
                buffer.position(p+var_size);
            base.ReadPacketData(protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
            // A length slot, filled in once the nested body is written.
            protocol.WriteShort(buffer,0);
           // Stamps the factory's id on the packet before its body is written.
           this.updatedTicketRequest.SetPacketId(pf.GetPacketId(this.updatedTicketRequest));
           this.updatedTicketRequest.WriteNestedPacketBody(protocol, buffer, pf);
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
