/*
 * Carries one int trophy value, read and written through the protocol ahead of the base class
 * data.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_CLAN_TROPHIES_COUNT)]
	public class SM_CLAN_TROPHIES_COUNT : MSPacket {
		/// <summary>
		/// A 32-bit int, unlike the short fields in other clan packets, so it covers values up to
		/// 2147483647.
		/// </summary>
		public int trophies;

		public SM_CLAN_TROPHIES_COUNT() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			trophies = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteInt(buffer, trophies);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
