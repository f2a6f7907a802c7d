/*
 * Wraps one clan join request info object as a nested packet behind a short length prefix. The
 * packet factory builds it on read, and it is written back as prefix slot, nested id and body.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_NEW_CLAN_JOIN_REQUEST)]
	public class SM_NEW_CLAN_JOIN_REQUEST : MSPacket {
		public ClanJoinRequestInfoPD request;

		public SM_NEW_CLAN_JOIN_REQUEST() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			int length = protocol.ReadShort(buffer);
			int n = buffer.Position;
			// The direct cast requires the factory to produce this type; any other nested packet
			// here throws InvalidCastException.
			request = (ClanJoinRequestInfoPD)pf.CreatePacket(buffer, null);
			buffer.position(n + length);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// A length slot, filled in once the nested body is written.
			protocol.WriteShort(buffer, 0);
			request.SetPacketId(pf.GetPacketId(request));
			request.WriteNestedPacketBody(protocol, buffer, pf);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
