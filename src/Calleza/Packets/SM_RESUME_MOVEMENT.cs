/*
 * Carries a frame number and a short eater id. They are written as an int and then a short, ahead
 * of the base TSPacket data, and read back in that same order.
 */
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_RESUME_MOVEMENT : TSPacket
    {

        // Receive From Server Packet

        public int FrameNumber;
        public short EaterId;

        public SM_RESUME_MOVEMENT()
        
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.FrameNumber = protocol.ReadInt(buffer);
            // Reading the short before the int would misalign both values and everything the base
            // reads after them.
            this.EaterId = protocol.ReadShort(buffer);
            
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.FrameNumber);
            protocol.WriteShort(buffer, this.EaterId);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
