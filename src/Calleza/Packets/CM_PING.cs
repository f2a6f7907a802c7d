/*
 * Has no fields of its own. Reading and writing both defer wholly to the MSPacket base, so its
 * body is exactly what the base serializes. It also implements PreloadingPacket.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
namespace Calleza.Packets
{
    public class CM_PING : MSPacket, PreloadingPacket
    {
        public CM_PING()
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
