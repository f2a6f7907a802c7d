/*
 * Table-level packet carrying a millisecond time as a long. The time is written before the
 * TSPacket base data and read back in that same order, so it must stay first.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class TABLE_PONG : TSPacket
	{
		public long timeMs;
		
		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
		    timeMs = protocol.ReadLong(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}



		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, timeMs);
			base.WritePacketData(protocol, buffer, pf);
		}
    }
}
