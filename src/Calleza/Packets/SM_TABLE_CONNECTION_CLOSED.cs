/*
 * Same layout as SM_MASTER_CONNECTION_CLOSED: one ConnectionCloseReason, written as a byte and
 * read back through ReadEnum. It also implements PacketForceHandledAfterDC, with no members
 * declared here. Reason values must fit in 0–255.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
    public class SM_TABLE_CONNECTION_CLOSED : Packet, PacketForceHandledAfterDC
    {
    	public ConnectionCloseReason reason;
        public SM_TABLE_CONNECTION_CLOSED() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        	this.reason = (ConnectionCloseReason) protocol.ReadEnum(buffer, typeof(ConnectionCloseReason));
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        	protocol.WriteByte(buffer, (byte)this.reason);
        }
    }
}
