/*
 * Carries an inviter id and an accept flag, written as a long then a bool, ahead of the MSPacket
 * base data. ReadPacketData reads them in the same order, so the two methods must change together.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    public class CM_TABLE_INVITATION_RESPONSE : MSPacket
    {
        public long inviterId;
        public bool accepted;

        public CM_TABLE_INVITATION_RESPONSE()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            inviterId = protocol.ReadLong(buffer);
            accepted = protocol.ReadBool(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, inviterId);
            protocol.WriteBool(buffer, accepted);
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
