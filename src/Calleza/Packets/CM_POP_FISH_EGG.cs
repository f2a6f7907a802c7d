/*
 * A client request tied to one frame number. A single int is written before the TSPacket base data
 * and read back from the same position.
 */
namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class CM_POP_FISH_EGG : TSPacket
    {
        public int Frame;   // the execute frame

        public CM_POP_FISH_EGG()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // Frame is read before base because WritePacketData writes it first.
            this.Frame = protocol.ReadInt(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.Frame);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
