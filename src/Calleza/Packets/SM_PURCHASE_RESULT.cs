/*
 * Server result for a purchase: the product id, the transaction id, then the result enum. The enum
 * is written as one byte, so its values must fit 0–255. Both methods must keep the string, string,
 * enum order.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using Calleza.Enums;

namespace Calleza.Packets
{
    public class SM_PURCHASE_RESULT : Packet
    {
        public string productId;
        public string transactionId;
        public PurchaseResult result;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            productId = protocol.ReadString(buffer);
			transactionId = protocol.ReadString(buffer);
            result = (PurchaseResult)protocol.ReadEnum(buffer, typeof(PurchaseResult));
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, productId);
			protocol.WriteString(buffer, transactionId);
            protocol.WriteByte(buffer, (byte)result);
        }
    }
}
