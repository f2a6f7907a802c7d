/*
 * Server message with an empty body. Both methods read and write nothing, so the packet conveys
 * meaning only by its type.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CONSUME_PUSHNOTIFICATION_KEY : Packet
	{
		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
		}
	}
}
