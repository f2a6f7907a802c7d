/*
 * Table-level packet with no fields of its own. It defers fully to the TSPacket base and also
 * implements PreloadingPacket.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class TABLE_PING : TSPacket, PreloadingPacket
	{
		
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			base.ReadPacketData(protocol, buffer, pf);
		}
		
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
