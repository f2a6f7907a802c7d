/*
 * Declares no fields of its own. Both overrides only delegate to the base TSPacket, so the message
 * is identified by its packet type and the base data alone.
 */
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_RESUME_WITH_COINS_FAILED : TSPacket
    {
        public SM_RESUME_WITH_COINS_FAILED()
        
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
