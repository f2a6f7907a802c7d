/*
 * Carries one int score, placed before the MSPacket base data, so both methods must keep the score
 * first.
 */
namespace Calleza.Packets {
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Calleza.Enums;

    public class SM_EVENT_SCORE_UPDATE : MSPacket {

        public int       score; // *


        public SM_EVENT_SCORE_UPDATE() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
            this.score = protocol.ReadInt(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }
        /// <summary>
        /// Any added field has to be written here and read in ReadPacketData at the same position.
        /// </summary>
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
            protocol.WriteInt(buffer, this.score);
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
