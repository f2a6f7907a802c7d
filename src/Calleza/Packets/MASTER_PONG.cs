/*
 * Carries one long, timeMs, as its entire body, read and written in the same slot. No conversion
 * happens here; whatever value is set is sent as is. The MSPacket base call adds no further bytes.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class MASTER_PONG : MSPacket
    {
    	public long timeMs;
        public MASTER_PONG() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			 this.timeMs = protocol.ReadLong(buffer);
			 base.ReadPacketData (protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			protocol.WriteLong(buffer, this.timeMs);
			 base.WritePacketData (protocol, buffer, pf);
        }
    }
}
