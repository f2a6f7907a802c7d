/*
 * Sends a productId and a receiptData string for an iTunes transaction check. Each string goes out
 * with WriteString and comes back with ReadString in the same slot order. The trailing base call
 * reaches MSPacket, whose read and write do nothing, so the two strings are the entire body.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class CM_ITUNES_VERIFY_TRANSACTION : MSPacket
	{
		public string productId;
		public string receiptData;

        public CM_ITUNES_VERIFY_TRANSACTION() : base(){}
        protected override void ReadPacketData(IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
           	this.productId = protocol.ReadString(buffer);
           	this.receiptData = protocol.ReadString(buffer);
            base.ReadPacketData (protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
        {
			protocol.WriteString(buffer, this.productId);
           	protocol.WriteString(buffer, this.receiptData);
            base.WritePacketData (protocol, buffer, pf);
        }
	}
}
