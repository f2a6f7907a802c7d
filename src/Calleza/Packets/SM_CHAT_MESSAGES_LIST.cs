/*
 * Carries a short count, then that many nested ChatMessagePD packets each behind a short length,
 * before the base class's data; reading builds each one through the packet factory, and writing
 * sets each one's factory id first.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_CHAT_MESSAGES_LIST : MSPacket 
	{
		public ChatMessagePD[] messages;

		public SM_CHAT_MESSAGES_LIST() 
		{ 
		}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			messages = new ChatMessagePD[buffer.getShort()];
			for(int i=0;i<messages.Length;i++)
			{
			    // The declared length lets the reader skip to the next element no matter how many
			    // bytes CreatePacket consumed.
			    int __packetLength = protocol.ReadShort(buffer);
			    int __currentPos = buffer.Position;
				messages[i] = (ChatMessagePD)pf.CreatePacket(buffer, null);
			    // For example, a length of 20 read when Position is 100 moves the buffer to 120
			    // for the next element.
			    buffer.position(__currentPos + __packetLength);
			}
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteShort(buffer, messages.Length);
			for(int i=0;i<messages.Length;i++)
			{
				// A length slot, filled in once the nested body is written.
				protocol.WriteShort(buffer, 0);
				// The id comes from the factory lookup for this element and is set before
				// WriteNestedPacketBody runs.
				messages[i].SetPacketId(pf.GetPacketId(messages[i]));
				messages[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
