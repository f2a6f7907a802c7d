/*
 * Sends the leaderboard's top entries as a counted list of nested entry packets, followed by the
 * current player's position and points as two shorts.
 */
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_WORLD_LEADERBOARD : TSPacket
    {

        // Receive From Server Packet

        public WorldLeaderboardEntry[] topPlayers;
        public short currentPlayerPosition;
        public short currentPlayerPoints;

        public SM_WORLD_LEADERBOARD()
        
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // Each entry is read through the factory and then skipped by its short length prefix.
            // A zero count leaves an empty array and reads no entries.
            this.topPlayers = new WorldLeaderboardEntry[buffer.getShort()];
            for(int i = 0, i_len = this.topPlayers.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.topPlayers[i] = (WorldLeaderboardEntry)pf.CreatePacket(buffer, null);
                // For example, with pos 60 and l 24, the next prefix is read at 84, whatever the
                // entry read consumed.
                buffer.position(pos + l);
            }
            // Position and points come after the variable-length list, so they can be read only
            // once every entry has been skipped by its prefix.
            this.currentPlayerPosition = protocol.ReadShort(buffer);
            this.currentPlayerPoints = protocol.ReadShort(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // topPlayers must be non-null, because its Length supplies both the count and the loop
            // bound.
            protocol.WriteShort(buffer, this.topPlayers.Length);
            for( int i = 0, i_len = this.topPlayers.Length; i < i_len ; i++)
            {
                // The reader takes this short as the entry's length and starts the entry body
                // right after it.
                protocol.WriteShort(buffer, 0);
                this.topPlayers[i].SetPacketId(pf.GetPacketId(this.topPlayers[i]));
                this.topPlayers[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteShort(buffer, this.currentPlayerPosition);
            protocol.WriteShort(buffer, this.currentPlayerPoints);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
