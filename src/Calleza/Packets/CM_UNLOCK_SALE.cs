/*
 * Client request carrying an unlock code string. The code comes before the MSPacket base data on
 * the wire, and reading and writing follow the same order, which any added field must also
 * respect.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    public class CM_UNLOCK_SALE : MSPacket
    {
        public string unlockCode;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            unlockCode = protocol.ReadString(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, unlockCode);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
