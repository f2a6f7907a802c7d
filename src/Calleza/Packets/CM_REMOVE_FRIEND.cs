/*
 * Asks for a friend to be removed by sending only that friend's id as a long, read back from the
 * same slot. The MSPacket base contributes no bytes, so the body is exactly this one value.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class CM_REMOVE_FRIEND : MSPacket
    {
        public long friendId;
        public CM_REMOVE_FRIEND() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.friendId = protocol.ReadLong(buffer);
            base.ReadPacketData (protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.friendId);
            base.WritePacketData (protocol, buffer, pf);
        }
    }
}
