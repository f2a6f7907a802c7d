/*
 * Sends a friend invitation naming the invited player by invitedId, a single long. Because the
 * MSPacket base reads and writes nothing, that long is the packet's whole body in both directions.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class CM_SEND_FRIEND_INVITATION : MSPacket
    {
        public long invitedId;
        public CM_SEND_FRIEND_INVITATION() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.invitedId = protocol.ReadLong(buffer);
            base.ReadPacketData (protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.invitedId);
            base.WritePacketData (protocol, buffer, pf);
        }
    }
}
