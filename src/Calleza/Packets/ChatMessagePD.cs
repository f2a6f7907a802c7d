/*
 * Carries one chat message as a packet: messageId, senderId, sender, message and timestamp are
 * read and written in one fixed order, and then the base class handles its own part.
 */
using System;

namespace Calleza.Packets
{
	public class ChatMessagePD : MSPacket
	{
		public int messageId;
		public long senderId;
		public string sender;
		public string message;
		public long timestamp;

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			messageId = protocol.ReadInt(buffer);
			senderId = protocol.ReadLong(buffer);
			sender = protocol.ReadString(buffer);
			message = protocol.ReadString(buffer);
			timestamp = protocol.ReadLong(buffer);
			// Base fields follow this class's fields in the stream on both read and write, so the
			// two methods must keep the same order and widths.
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteInt(buffer, messageId);
			protocol.WriteLong(buffer, senderId);
			protocol.WriteString(buffer, sender);
			protocol.WriteString(buffer, message);
			protocol.WriteLong(buffer, timestamp);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
