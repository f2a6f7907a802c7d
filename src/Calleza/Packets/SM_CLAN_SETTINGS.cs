/*
 * Carries a single short, read and written through the protocol before the base class data, so
 * this field must stay first on the wire.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_CLAN_SETTINGS)]
	public class SM_CLAN_SETTINGS : MSPacket {
		/// <summary>
		/// Held as a short, so the value ranges from -32768 to 32767.
		/// </summary>
		public short clansUnlockedAfterGames;

		public SM_CLAN_SETTINGS() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			clansUnlockedAfterGames = protocol.ReadShort(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteShort(buffer, clansUnlockedAfterGames);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
