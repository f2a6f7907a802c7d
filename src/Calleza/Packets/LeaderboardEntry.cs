/*
 * Network packet holding one player's row on a leaderboard. It is read and written field by field
 * in a fixed order and shown to the trophy leaderboard UI through the interface properties. Rank,
 * RankDiff and ShowStars are not part of the wire data, so callers set them after the packet is
 * read.
 */
using EatMe.Scripts.GameData;
using EatMe.Trophy;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class LeaderboardEntry : BranoVex.Network.Packets.Packet, ITrophyLeadboardPlayerData
    {
        public long playerId;
        public string facebookId;
        public string displayName;
        public long points;
        /// <summary>
        /// One value drives two displays: 1 turns the badge on, and the same value is returned as
        /// the star count.
        /// </summary>
        public sbyte specialState;

        public LeaderboardEntry()
        {
        }

        public string PlayerName
        {
            get { return displayName; }
        }

        public long Trophy
        {
            get { return points; }
        }

        public int Rank { get; set; }

        public long PlayerId
        {
            get { return playerId; }
        }

        public bool IsMyPlayer
        {
            // Compares against the locally stored player, so GameDataContainer.PlayerData must
            // already be set when this is read.
            get { return PlayerId == GameDataContainer.PlayerData.PlayerId; }
        }

        public bool ShowBadge
        {
            get { return specialState == 1; }
        }

        public bool ShowStars { get; set; }

        public int Stars
        {
            get { return specialState; }
        }

        public int RankDiff { get; set; }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer,
            IPacketFactory pf)
        {
            // The read order must mirror the write order below; swapping any two fields shifts
            // every later field on the wire.
            playerId = protocol.ReadLong(buffer);
            facebookId = protocol.ReadString(buffer);
            displayName = protocol.ReadString(buffer);
            points = protocol.ReadLong(buffer);
            specialState = protocol.ReadSByte(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer,
            IPacketFactory pf)
        {
            protocol.WriteLong(buffer, playerId);
            protocol.WriteString(buffer, facebookId);
            protocol.WriteString(buffer, displayName);
            protocol.WriteLong(buffer, points);
            protocol.WriteSByte(buffer, specialState);
        }
    }
}
