/*
 * Empty base used by CM_TABLE_AUTH in this set. Both methods are empty, so a subclass's base call
 * reads and writes nothing.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class TSPacket : Packet
    {
        public TSPacket() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){}
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){}
    }
}
