/*
 * Wraps one chat message as a nested packet behind a short length prefix. Reading lets the packet
 * factory build the message and then seeks past it by that length. Writing emits the prefix slot,
 * then the nested id and body, then the base class data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_NEW_CHAT_MESSAGE)]
	public class SM_NEW_CHAT_MESSAGE : MSPacket {
		public ChatMessagePD message;

		public SM_NEW_CHAT_MESSAGE() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			int length = protocol.ReadShort(buffer);
			int n = buffer.Position;
			message = (ChatMessagePD)pf.CreatePacket(buffer, null);
			buffer.position(n + length);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// A length slot, filled in once the nested body is written.
			protocol.WriteShort(buffer, 0);
			message.SetPacketId(pf.GetPacketId(message));
			message.WriteNestedPacketBody(protocol, buffer, pf);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
