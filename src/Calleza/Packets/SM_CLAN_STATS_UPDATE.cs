/*
 * Carries three int counters, read and written in the same order before the base class data. It
 * has no games, trophies, stars or fish fields, unlike the full clan stats packet.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_CLAN_STATS_UPDATE)]
	public class SM_CLAN_STATS_UPDATE : MSPacket {
		public int questsWon;
		public int hatsUnlocked;
		public int buffsActivated;

		public SM_CLAN_STATS_UPDATE() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			questsWon = protocol.ReadInt(buffer);
			hatsUnlocked = protocol.ReadInt(buffer);
			buffsActivated = protocol.ReadInt(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteInt(buffer, questsWon);
			protocol.WriteInt(buffer, hatsUnlocked);
			protocol.WriteInt(buffer, buffsActivated);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
