/*
 * Carries one long player id, read and written through the protocol ahead of the base class data.
 * The remove member and remove ticket request packets share this exact layout.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_REMOVE_CLAN_JOIN_REQUEST)]
	public class SM_REMOVE_CLAN_JOIN_REQUEST : MSPacket {
		public long playerId;

		public SM_REMOVE_CLAN_JOIN_REQUEST() {}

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
