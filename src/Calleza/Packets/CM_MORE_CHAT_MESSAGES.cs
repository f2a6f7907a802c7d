/*
 * Carries one int, oldestChatMessageId, handled before the base class's data on both read and
 * write.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class CM_MORE_CHAT_MESSAGES : MSPacket 
	{
		public int oldestChatMessageId;

		public CM_MORE_CHAT_MESSAGES() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// Passed through without checks, so zero or negative ids are kept as received.
			oldestChatMessageId = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, oldestChatMessageId);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
