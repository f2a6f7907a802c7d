/*
 * Carries one int chat message id, read and written through the protocol ahead of the base class
 * data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_NEWEST_CHAT_MESSAGE_ID)]
	public class SM_NEWEST_CHAT_MESSAGE_ID : MSPacket {
		/// <summary>
		/// Held as a 32-bit int, so ids up to 2147483647 fit.
		/// </summary>
		public int messageId;

		public SM_NEWEST_CHAT_MESSAGE_ID() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			messageId = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteInt(buffer, messageId);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
