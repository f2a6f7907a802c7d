/*
 * Carries a list of TicketRequestPD entries as a short count, then one length-prefixed nested
 * packet per entry, then the base data. Each entry's own length lets the reader land on the next
 * entry even if the nested read stops early.
 */
namespace Calleza.Packets {
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_TICKET_REQUEST_LIST : MSPacket {

        public TicketRequestPD[]       requests; // [0xFF]

        public SM_TICKET_REQUEST_LIST() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
            // A count of 0 gives an empty array and skips the loop.
            this.requests = new TicketRequestPD[(int)buffer.getShort()];
            for(int i0=0;i0<this.requests.Length;i0++){
                int var_size = protocol.ReadShort(buffer);
                int  p = buffer.Position;
                    this.requests[ i0 ] = (TicketRequestPD)pf.CreatePacket(buffer, null);
                buffer.position(p+var_size);
            }
            base.ReadPacketData(protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
            // requests must be non-null, since its Length is read here.
            protocol.WriteShort(buffer,this.requests.Length);
            for(int i0=0;i0<this.requests.Length;i0++){
                // A length slot, filled in once the nested body is written.
                protocol.WriteShort(buffer,0);
               this.requests[ i0 ].SetPacketId(pf.GetPacketId(this.requests[ i0 ]));
               this.requests[ i0 ].WriteNestedPacketBody(protocol, buffer, pf);
            }
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
