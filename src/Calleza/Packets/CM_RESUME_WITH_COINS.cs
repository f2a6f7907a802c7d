/*
 * A subclass of CM_RESUME that adds no fields and only forwards to base. Its wire body is
 * identical to CM_RESUME's, and the two differ only by class.
 */
namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class CM_RESUME_WITH_COINS : CM_RESUME
    {

        public CM_RESUME_WITH_COINS()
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
