/*
 * A server message with the same three leading fields as SM_SKILL_CAST (start frame, end frame and
 * caster id). It has no skill type and derives directly from TSPacket, so it has no
 * effectTimeInSec.
 */
namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_SOLAR_FLARE : TSPacket
    {
        public int frameId;

        public int endFrameId;   // the last frame skill will work

        public short casterId;  // skill caster Id

        public SM_SOLAR_FLARE()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {

            // Read in write order, two ints and then a short, after which TSPacket's data follows.
            this.frameId = protocol.ReadInt(buffer);
            this.endFrameId = protocol.ReadInt(buffer);
            this.casterId = protocol.ReadShort(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {

            protocol.WriteInt(buffer, this.frameId);
            protocol.WriteInt(buffer, this.endFrameId);
            protocol.WriteShort(buffer, this.casterId);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
