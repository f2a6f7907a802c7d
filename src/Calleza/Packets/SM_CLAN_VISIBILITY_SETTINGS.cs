/*
 * Carries one clan visibility enum value, decoded by the protocol's enum reader and encoded as a
 * single byte before the base class data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_CLAN_VISIBILITY_SETTINGS)]
	public class SM_CLAN_VISIBILITY_SETTINGS : MSPacket {
		public Calleza.Enums.ClanVisibility clanVisibility;

		public SM_CLAN_VISIBILITY_SETTINGS() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			clanVisibility = (Calleza.Enums.ClanVisibility)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ClanVisibility));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// The cast keeps only the low eight bits, so an underlying value of 256 would be
			// written as 0.
			protocol.WriteByte(buffer, (byte)clanVisibility);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
