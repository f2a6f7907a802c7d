/*
 * Carries a clan id as a long followed by the clan name as a string, written in the same order it
 * is read, with the base class data last. Its layout matches the joined open clan packet.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_PLACED_CLAN_JOIN_REQUEST)]
	public class SM_PLACED_CLAN_JOIN_REQUEST : MSPacket {
		public long clanId;
		public string clanName;

		public SM_PLACED_CLAN_JOIN_REQUEST() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			clanId = protocol.ReadLong(buffer);
			clanName = protocol.ReadString(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteLong(buffer, clanId);
			protocol.WriteString(buffer, clanName);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
