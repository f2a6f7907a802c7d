/*
 * Wraps one clan member info object as a nested packet behind a short length prefix. The factory
 * decodes it and the buffer then seeks past it by the prefix. Writing mirrors this before the base
 * class data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_NEW_CLAN_MEMBER)]
	public class SM_NEW_CLAN_MEMBER : MSPacket {
		public ClanMemberInfoPD newMemberInfo;

		public SM_NEW_CLAN_MEMBER() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			int length = protocol.ReadShort(buffer);
			int n = buffer.Position;
			newMemberInfo = (ClanMemberInfoPD)pf.CreatePacket(buffer, null);
			buffer.position(n + length);
			base.ReadPacketData(protocol, buffer, pf);
		}

		/// <summary>
		/// newMemberInfo must be set before writing; a null field makes this method throw at the
		/// SetPacketId call.
		/// </summary>
		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			// A length slot, filled in once the nested body is written.
			protocol.WriteShort(buffer, 0);
			newMemberInfo.SetPacketId(pf.GetPacketId(newMemberInfo));
			newMemberInfo.WriteNestedPacketBody(protocol, buffer, pf);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
