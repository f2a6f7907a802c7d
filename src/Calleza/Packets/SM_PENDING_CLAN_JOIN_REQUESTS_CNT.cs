/*
 * Carries one int count of pending clan join requests, read and written through the protocol
 * before the base class data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_PENDING_CLAN_JOIN_REQUESTS_CNT)]
	public class SM_PENDING_CLAN_JOIN_REQUESTS_CNT : MSPacket {
		/// <summary>
		/// An int rather than a list, so only the total travels, not the requests themselves.
		/// </summary>
		public int pendingJoinRequests;

		public SM_PENDING_CLAN_JOIN_REQUESTS_CNT() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			pendingJoinRequests = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteInt(buffer, pendingJoinRequests);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
