/*
 * Carries a reply to a friend invitation: the inviterId as a long, then the accept flag as a bool.
 * Read and write handle the two fields in the same order. The trailing base call goes to MSPacket,
 * whose read and write are empty, so these two values are the whole body.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class CM_FRIEND_INVITATION_RESPONSE : MSPacket
    {
        public long inviterId;
        public bool accept;
        public CM_FRIEND_INVITATION_RESPONSE() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.inviterId = protocol.ReadLong(buffer);
            this.accept = protocol.ReadBool(buffer);
            base.ReadPacketData (protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.inviterId);
            protocol.WriteBool(buffer, this.accept);
            base.WritePacketData (protocol, buffer, pf);
        }
    }
}
