/*
 * A client request carrying one int frame number ahead of the TSPacket base data. Its layout is
 * the same as CM_POP_FISH_EGG, though it is a separate class.
 */
namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class CM_REQUEST_EATER_SPLIT : TSPacket
    {
        /// <summary>
        /// Written and read as a 32-bit int before any base data.
        /// </summary>
        public int Frame;

        public CM_REQUEST_EATER_SPLIT()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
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
