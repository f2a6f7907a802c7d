/*
 * Client request naming one product by its id string. The id is written before the MSPacket base
 * data and read back in that same order, so both methods must keep it first.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    public class CM_PREMIUM_PURCHASE : MSPacket
    {
        public string productId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			productId = protocol.ReadString(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			protocol.WriteString(buffer, productId);
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
