/*
 * Presents one clan's leaderboard row through the player-oriented ITrophyLeadboardPlayerData
 * interface, mapping the clan id, name and points onto player id, name and trophies. Unlike the
 * other packets here, it derives directly from Packet, and its read and write methods do not call
 * the base methods.
 */
using System;
using EatMe.Scripts.GameData;
using EatMe.Trophy;

namespace Calleza.Packets
{
	public class ClanRankingsEntry : BranoVex.Network.Packets.Packet, ITrophyLeadboardPlayerData
	{
		public long clanId;
		public string clanName;
		public long points;

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			clanId = protocol.ReadLong(buffer);
			clanName = protocol.ReadString(buffer);
			points = protocol.ReadLong(buffer);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteLong(buffer, clanId);
			protocol.WriteString(buffer, clanName);
			protocol.WriteLong(buffer, points);
		}

		public string PlayerName
		{
			get
			{
				return clanName;
			}
		}

		public long Trophy
		{
			get
			{
				return points;
			}
		}

		/// <summary>
		/// Rank, ShowStars and RankDiff are not serialized, so they keep their defaults until a
		/// caller assigns them.
		/// </summary>
		public int Rank { get; set; }

		public long PlayerId
		{
			get
			{
				return clanId;
			}
		}

		public bool IsMyPlayer
		{
			get
			{
				// Compares against the local player's clan id, which marks the row of the player's
				// own clan.
				return PlayerId == GameDataContainer.PlayerData.clanId;
			}
		}

		public bool ShowBadge
		{
			get
			{
				return false;
			}
		}

		public bool ShowStars { get; set; }

		public int Stars
		{
			get
			{
				return 0;
			}
		}

		public int RankDiff { get; set; }
	}
}
