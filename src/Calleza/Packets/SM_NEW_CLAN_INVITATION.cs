/*
 * Wraps one clan invitation as a nested packet behind a short length prefix. It is decoded by the
 * packet factory and skipped by that length on read, then written as prefix slot, nested id and
 * body.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_NEW_CLAN_INVITATION)]
	public class SM_NEW_CLAN_INVITATION : MSPacket {
		public ClanInvitationPD invitation;

		public SM_NEW_CLAN_INVITATION() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			int length = protocol.ReadShort(buffer);
			int n = buffer.Position;
			invitation = (ClanInvitationPD)pf.CreatePacket(buffer, null);
			buffer.position(n + length);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// A length slot, filled in once the nested body is written.
			protocol.WriteShort(buffer, 0);
			// The id is taken from the factory and set on the object before its body is written,
			// so the body goes out with the id the factory reports for it.
			invitation.SetPacketId(pf.GetPacketId(invitation));
			invitation.WriteNestedPacketBody(protocol, buffer, pf);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
