/*
 * Holds a fish's battle record: battles, deaths, top placings, fish eaten, largest size, highest
 * evo, kill streak and trophies. Read and write go through the same nine fields in one fixed order
 * and then chain to the basic fish update. So on the wire these fields come before the fish id.
 */
using System;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Enums;
using Buffer = BranoVex.Network.Buffer;

namespace Calleza.Packets
{
	public class SM_FISH_INFO_STATS_UPDATE : SM_FISH_INFO_UPDATE 
	{
		public int totalBattles;
		public int deaths;
		public int topOnePlacings;
		public int topThreePlacings;
		public int fishEaten;
		public int largestSize;
		public sbyte highestEvo;
		public sbyte highestKillStreak;
		public int trophies;
		
		public SM_FISH_INFO_STATS_UPDATE() 
		{

		}

		protected override void ReadPacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			this.totalBattles = protocol.ReadInt(buffer);
			this.deaths = protocol.ReadInt(buffer);
			this.topOnePlacings = protocol.ReadInt(buffer);
			this.topThreePlacings = protocol.ReadInt(buffer);
			this.fishEaten = protocol.ReadInt(buffer);
			this.largestSize = protocol.ReadInt(buffer);
			// highestEvo and highestKillStreak are the only sbyte fields here and are limited to
			// -128 through 127; moving them in one method but not the other would shift where
			// trophies is read.
			this.highestEvo = protocol.ReadSByte(buffer);
			this.highestKillStreak = protocol.ReadSByte(buffer);
			this.trophies = protocol.ReadInt(buffer);

			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, Buffer.ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer, this.totalBattles);
			protocol.WriteInt(buffer, this.deaths);
			protocol.WriteInt(buffer, this.topOnePlacings);
			protocol.WriteInt(buffer, this.topThreePlacings);
			protocol.WriteInt(buffer, this.fishEaten);
			protocol.WriteInt(buffer, this.largestSize);
			protocol.WriteSByte(buffer, this.highestEvo);
			protocol.WriteSByte(buffer, this.highestKillStreak);
			protocol.WriteInt(buffer, this.trophies);

			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
