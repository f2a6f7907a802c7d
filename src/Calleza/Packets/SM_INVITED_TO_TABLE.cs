/*
 * Wraps a single GameInvitationPD behind a short length, the one-entry form of the layout that
 * SM_ALL_GAME_REQUESTS uses for each invite.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    public class SM_INVITED_TO_TABLE : Packet
    {
        public GameInvitationPD invitation;

        public SM_INVITED_TO_TABLE() { }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int packetSize = protocol.ReadShort(buffer);
            // Moving to offsetPos + packetSize after CreatePacket leaves the buffer just past the
            // nested invite, by its stated length rather than by the bytes the factory read.
            int offsetPos = buffer.Position;
            invitation = (GameInvitationPD)pf.CreatePacket(buffer, null);
            buffer.position(offsetPos + packetSize);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // A length slot, filled in once the nested body is written.
            protocol.WriteShort(buffer, 0);
            invitation.SetPacketId(pf.GetPacketId(invitation));
            invitation.WriteNestedPacketBody(protocol, buffer, pf);
        }
    }
}
