/*
 * Holds one invitation: the inviter id as a long, then the inviter name and inviter Fb id as
 * strings, read and written in that order with no base call. SM_ALL_GAME_REQUESTS and
 * SM_INVITED_TO_TABLE embed it, creating it through the packet factory when reading and writing it
 * with WriteNestedPacketBody.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    public class GameInvitationPD : Packet
    {
        public long inviterId;
        public string inviterName;
        public string inviterFbId;

        public GameInvitationPD() { }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            inviterId = protocol.ReadLong(buffer);
            inviterName = protocol.ReadString(buffer);
            inviterFbId = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, inviterId);
            protocol.WriteString(buffer, inviterName);
            protocol.WriteString(buffer, inviterFbId);
        }
    }
}
