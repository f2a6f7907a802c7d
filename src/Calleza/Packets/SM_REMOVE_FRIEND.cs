/*
 * Carries one long, removedFriendId, as its whole body, read and written in the same slot. There
 * is no base call, so nothing else travels with it.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class SM_REMOVE_FRIEND : Packet
    {
        public long removedFriendId;
        public SM_REMOVE_FRIEND() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.removedFriendId = protocol.ReadLong(buffer);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.removedFriendId);
        }
    }
}
