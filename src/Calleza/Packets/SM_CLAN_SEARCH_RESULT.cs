/*
 * Decodes and encodes a list of clan search entries, each stored as a nested packet behind a short
 * length prefix, with the base class data after the list.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_CLAN_SEARCH_RESULT)]
	public class SM_CLAN_SEARCH_RESULT : MSPacket {
		public ClanSearchResultEntryPD[] clans;

		public SM_CLAN_SEARCH_RESULT() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			clans = new ClanSearchResultEntryPD[buffer.getShort()];
			for (int i = 0; i < clans.Length; i++) {
				int length = protocol.ReadShort(buffer);
				int n = buffer.Position;
				clans[i] = (ClanSearchResultEntryPD)pf.CreatePacket(buffer, null);
				// Seeking to the saved start plus the prefix skips whatever the nested decode left
				// unread, so a prefix of 12 after a start of 40 resumes reading at 52.
				buffer.position(n + length);
			}
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteShort(buffer, clans.Length);
			for (int i = 0; i < clans.Length; i++) {
				protocol.WriteShort(buffer, 0);
				clans[i].SetPacketId(pf.GetPacketId(clans[i]));
				clans[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
