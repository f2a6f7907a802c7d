/*
 * Reports a world's game type, its state, and a start and end frame. The two enums are read
 * through ReadEnum and written as single bytes through a cast, followed by two ints, ahead of the
 * base TSPacket data.
 */
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_WORLD_GAME_STATE : TSPacket
    {

        // Receive From Server Packet

        public GameType gameType;
        public WorldGameState state;
        public int startFrame;
        public int endFrame;

        public SM_WORLD_GAME_STATE()
        
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // gameType must be read before state, because the write order puts the gameType byte
            // first.
            this.gameType = (GameType)protocol.ReadEnum(buffer, typeof(GameType));
            this.state = (WorldGameState)protocol.ReadEnum(buffer, typeof(WorldGameState));
            this.startFrame = protocol.ReadInt(buffer);
            this.endFrame = protocol.ReadInt(buffer);
            
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The byte cast keeps only the low eight bits of the enum value, so only members that
            // fit in a byte round-trip unchanged.
            protocol.WriteByte(buffer, (byte)this.gameType);
            protocol.WriteByte(buffer, (byte)this.state);
            // startFrame and endFrame follow the two enum bytes as ints, in that order.
            protocol.WriteInt(buffer, this.startFrame);
            protocol.WriteInt(buffer, this.endFrame);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
