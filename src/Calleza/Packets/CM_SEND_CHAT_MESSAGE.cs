/*
 * Carries one chat message as a string, placed before the base class's data on both read and
 * write.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_SEND_CHAT_MESSAGE : MSPacket 
	{
		public string message;

		public CM_SEND_CHAT_MESSAGE() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// No length limit or content check is applied here.
			message = protocol.ReadString(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteString(buffer, message);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
