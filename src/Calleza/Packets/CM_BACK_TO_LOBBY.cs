/*
 * A client request with no payload of its own. Both overrides only forward to TSPacket, so its
 * wire body is whatever the base class writes.
 */
namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class CM_BACK_TO_LOBBY : TSPacket
    {

        public CM_BACK_TO_LOBBY()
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
