/*
 * Carries one long, serverTimeMs, as its whole body. It derives from Packet and makes no base
 * call, so reading and writing each touch just that long.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Enums;
using BranoVex.Network.Buffer;
namespace Calleza.Packets
{
    public class SM_PONG : Packet
    {
        public long serverTimeMs;
        public SM_PONG()
        {

        }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            serverTimeMs = protocol.ReadLong(buffer);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, serverTimeMs);
        }
    }
}
