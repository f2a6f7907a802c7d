/*
 * Carries one GameState value, written as a single byte and read back through ReadEnum. It derives
 * from Packet directly, so that value is the whole body.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
    public class SM_GAME_STATE : Packet
    {
        public GameState gameState;
        public SM_GAME_STATE() : base(){}
        
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.gameState = (GameState) protocol.ReadEnum(buffer, typeof(GameState));
        }
        
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // Values outside 0–255 lose their high bits in this cast.
            protocol.WriteByte(buffer, (byte)this.gameState);
        }
    }
}
