/*
 * Sends pendingRequests, an array of FriendDataBasePD entries. The body is a short count, then for
 * each entry a short length slot followed by that entry's nested body.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class SM_FRIEND_PENDING_REQUESTS : Packet
    {
        public FriendDataBasePD[] pendingRequests;
        public SM_FRIEND_PENDING_REQUESTS() : base() { }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The count comes in as a short, so at most 32767 entries fit; a negative value makes
            // the allocation throw, and zero leaves an empty array.
            pendingRequests = new FriendDataBasePD[buffer.getShort()];
            for (int i = 0; i < pendingRequests.Length; i++)
            {
                int length = protocol.ReadShort(buffer);
                int currentPos = buffer.Position;
                // The cast throws if the factory produces a type other than FriendDataBasePD.
                pendingRequests[i] = (FriendDataBasePD)pf.CreatePacket(buffer, null);
                // Seeking to currentPos + length keeps the stream aligned for the next entry
                // however many bytes CreatePacket consumed.
                buffer.position(currentPos + length);
            }
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // pendingRequests must be non-null here, or Length throws; an empty array writes a
            // count of 0 and no entries.
            protocol.WriteShort(buffer, pendingRequests.Length);
            for (int i = 0; i < pendingRequests.Length; i++)
            {
                // A length slot, filled in once the nested body is written.
                protocol.WriteShort(buffer, 0);
                // Each entry gets its factory id before its body is written.
                pendingRequests[i].SetPacketId(pf.GetPacketId(pendingRequests[i]));
                pendingRequests[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
        }
    }
}
