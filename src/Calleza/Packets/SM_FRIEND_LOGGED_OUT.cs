/*
 * Same layout as SM_FRIEND_LOGGED_IN: one friendId long is the entire body, read and written in
 * one slot with no base call.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class SM_FRIEND_LOGGED_OUT : Packet
    {
        public long friendId;
        public SM_FRIEND_LOGGED_OUT() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.friendId = protocol.ReadLong(buffer);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.friendId);
        }
    }
}
