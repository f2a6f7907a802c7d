
/*
 * Defines a packet with no fields of its own. Reading and writing defer wholly to the MSPacket
 * base, so its body is only what the base puts on the wire.
 */
namespace Calleza.Packets
{
	public class SM_FB_CONNECT_REWARD : MSPacket
	{
		public SM_FB_CONNECT_REWARD()
		{
		}

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
