/*
 * Server message carrying a chip count as one long, which is the whole body. No base data is read
 * or written.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CHIPS_UPDATED : Packet
	{
		public long chips;
		
		
		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			chips = protocol.ReadLong(buffer);
		}



		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, chips);
		}
    }
}
