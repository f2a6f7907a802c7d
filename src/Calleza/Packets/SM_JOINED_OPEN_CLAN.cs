/*
 * Carries a clan id as a long and the clan name as a string, in that fixed order, followed by the
 * base class data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_JOINED_OPEN_CLAN)]
	public class SM_JOINED_OPEN_CLAN : MSPacket {
		/// <summary>
		/// A 64-bit value, always read before the name.
		/// </summary>
		public long clanId;
		public string clanName;

		public SM_JOINED_OPEN_CLAN() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			clanId = protocol.ReadLong(buffer);
			clanName = protocol.ReadString(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteLong(buffer, clanId);
			protocol.WriteString(buffer, clanName);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
