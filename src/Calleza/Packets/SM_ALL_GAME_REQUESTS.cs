/*
 * Carries a short count of GameInvitationPD entries, each sent as a short length and then the
 * nested invite. Reading creates each invite through the packet factory, and writing first tags
 * each one with its factory packet id.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    public class SM_ALL_GAME_REQUESTS : Packet
    {
        public GameInvitationPD[] invites;

        public SM_ALL_GAME_REQUESTS() { }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            int size = buffer.getShort();

            invites = new GameInvitationPD[size];
            for (int i = 0; i < size; i++)
            {
                // 패킷 byte 길이는 고려하지 않아도 됬으나,
                // lib 업데이트하면서 Packets이 '클래스'로 바뀌어버림.
                // 이로 인해서 제대로 읽히지 않아서 idx를 찾기 위해 오프셋을 셈.
                int packetSize = protocol.ReadShort(buffer);
                // offsetPos is where the nested invite starts, so jumping to offsetPos +
                // packetSize lands on the next entry however many bytes CreatePacket consumed. For
                // example, a length of 40 that finishes reading at position 102 moves the next
                // read to 142.
                int offsetPos = buffer.Position;

                invites[i] = (GameInvitationPD)pf.CreatePacket(buffer, null);
                buffer.position(offsetPos + packetSize);
            }
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, invites.Length);
            for (int i = 0; i < invites.Length; i++)
            {
                protocol.WriteShort(buffer, 0);
                invites[i].SetPacketId(pf.GetPacketId(invites[i]));
                invites[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
        }
    }
}
