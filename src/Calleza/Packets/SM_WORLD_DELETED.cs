/*
 * Declares no fields of its own. Reading and writing only delegate to the base TSPacket, so the
 * packet type alone distinguishes this message.
 */
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_WORLD_DELETED : TSPacket
    {
        public SM_WORLD_DELETED()
        
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
