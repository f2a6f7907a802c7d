/*
 * Reports a failed clan join as the clan name followed by a fail reason enum. The name is a
 * protocol string and the reason is written as one byte, both before the base class data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_JOIN_CLAN_FAILED)]
	public class SM_JOIN_CLAN_FAILED : MSPacket {
		public string clanName;
		public Calleza.Enums.ClanJoinFailReason reason;

		public SM_JOIN_CLAN_FAILED() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			clanName = protocol.ReadString(buffer);
			reason = (Calleza.Enums.ClanJoinFailReason)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ClanJoinFailReason));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteString(buffer, clanName);
			// Only the low eight bits of the reason survive this cast.
			protocol.WriteByte(buffer, (byte)reason);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
