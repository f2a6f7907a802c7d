/*
 * Shared base for most CM_ packets here and for MASTER_PING and MASTER_PONG. Its read and write
 * bodies are empty, so a subclass's base call adds no bytes.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class MSPacket : Packet
    {
        public MSPacket() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){}
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){}
    }
}
