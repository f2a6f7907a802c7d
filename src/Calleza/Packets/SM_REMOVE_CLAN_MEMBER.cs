/*
 * Carries one long player id, read and written through the protocol before the base class data.
 * Only the class's packet attribute sets it apart from the other single-id removal packets.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_REMOVE_CLAN_MEMBER)]
	public class SM_REMOVE_CLAN_MEMBER : MSPacket {
		public long playerId;

		public SM_REMOVE_CLAN_MEMBER() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			playerId = protocol.ReadLong(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteLong(buffer, playerId);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
