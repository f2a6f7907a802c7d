/*
 * Carries seven clan statistics, six ints followed by one long, read and written in the same fixed
 * order ahead of the base class data. Reordering or adding a field on only one side would shift
 * every later value.
 */
using UnityEngine;
using BranoVex.Network.Packets.Attributes;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets {
	[Packet(IncomePackets.SM_CLAN_STATS)]
	public class SM_CLAN_STATS : MSPacket {
		public int gamesPlayed;
		public int totalTrophies;
		public int questsWon;
		public int hatsUnlocked;
		public int tournamentStars;
		public int buffsActivated;
		/// <summary>
		/// The only 64-bit field, read last; a total above 2147483647 fits here but would not fit
		/// in the int fields above.
		/// </summary>
		public long fishEaten;

		public SM_CLAN_STATS() {}

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			gamesPlayed = protocol.ReadInt(buffer);
			totalTrophies = protocol.ReadInt(buffer);
			questsWon = protocol.ReadInt(buffer);
			hatsUnlocked = protocol.ReadInt(buffer);
			tournamentStars = protocol.ReadInt(buffer);
			buffsActivated = protocol.ReadInt(buffer);
			fishEaten = protocol.ReadLong(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
			protocol.WriteInt(buffer, gamesPlayed);
			protocol.WriteInt(buffer, totalTrophies);
			protocol.WriteInt(buffer, questsWon);
			protocol.WriteInt(buffer, hatsUnlocked);
			protocol.WriteInt(buffer, tournamentStars);
			protocol.WriteInt(buffer, buffsActivated);
			protocol.WriteLong(buffer, fishEaten);
			base.WritePacketData(protocol, buffer, pf);
		}
}
}
