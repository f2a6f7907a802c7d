/*
 * Carries a clan invitation result enum, decoded with the protocol's enum reader and written back
 * as a single byte ahead of the base class data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_INVITE_PLAYER_RESULT)]
	public class SM_INVITE_PLAYER_RESULT : MSPacket {
		public Calleza.Enums.ClanInvitationResult result;

		public SM_INVITE_PLAYER_RESULT() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			result = (Calleza.Enums.ClanInvitationResult)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ClanInvitationResult));
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// Casting to byte means only underlying values 0 to 255 round-trip unchanged.
			protocol.WriteByte(buffer, (byte)result);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
