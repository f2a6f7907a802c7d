/*
 * Wraps one clan event log entry as a nested packet behind a short length prefix. The packet
 * factory decodes it, and writing emits the prefix slot, the nested id and the body, with the base
 * class data last.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_NEW_CLAN_EVENT_LOG_ENTRY)]
	public class SM_NEW_CLAN_EVENT_LOG_ENTRY : MSPacket {
		public ClanEventLogEntryPD entry;

		public SM_NEW_CLAN_EVENT_LOG_ENTRY() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			int length = protocol.ReadShort(buffer);
			int n = buffer.Position;
			entry = (ClanEventLogEntryPD)pf.CreatePacket(buffer, null);
			// Seeking back to the start plus the prefix skips any bytes the nested decode did not
			// consume.
			buffer.position(n + length);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// A length slot, filled in once the nested body is written.
			protocol.WriteShort(buffer, 0);
			entry.SetPacketId(pf.GetPacketId(entry));
			entry.WriteNestedPacketBody(protocol, buffer, pf);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
