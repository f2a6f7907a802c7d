/*
 * Carries one kick result enum, decoded through the protocol's enum reader and encoded as a single
 * byte before the base class data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_KICK_CLAN_MEMBER_RESULT)]
	public class SM_KICK_CLAN_MEMBER_RESULT : MSPacket {
		public Calleza.Enums.KickClanMemberResult result;

		public SM_KICK_CLAN_MEMBER_RESULT() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			result = (Calleza.Enums.KickClanMemberResult)protocol.ReadEnum(buffer, typeof(Calleza.Enums.KickClanMemberResult));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// Underlying values above 255 would wrap on this cast, so 257 would go out as 1.
			protocol.WriteByte(buffer, (byte)result);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
