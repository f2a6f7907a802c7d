/*
 * Carries one leaderboard row as owner id, display name and points, followed by whatever TSPacket
 * writes. Read and write keep the same field order, so nested entries parse back intact.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    /// <summary>
    /// One player of the in-match leaderboard; nested in SM_WORLD_LEADERBOARD.topPlayers. Owner id
    /// 0 marks an empty slot.
    /// </summary>
    public class WorldLeaderboardEntry : TSPacket
    {
        public long ownerId;
        public string displayName;
        /// <summary>
        /// Points travel as a 16-bit short, so values above 32767 cannot be represented on the
        /// wire.
        /// </summary>
        public short points;

        public WorldLeaderboardEntry()
        {
        }

        /// <summary>
        /// Read-only access to displayName; the public field itself can still be assigned directly.
        /// </summary>
        public string DisplayName
        {
            get { return displayName; }
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.ownerId = protocol.ReadLong(buffer);
            this.displayName = protocol.ReadString(buffer);
            this.points = protocol.ReadShort(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteLong(buffer, this.ownerId);
            protocol.WriteString(buffer, this.displayName);
            protocol.WriteShort(buffer, this.points);
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
