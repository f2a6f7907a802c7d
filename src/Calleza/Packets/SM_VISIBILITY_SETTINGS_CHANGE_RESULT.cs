/*
 * Carries a VisibilityChangeResult for a visibility settings change, written as one byte before
 * the base data and read back through ReadEnum.
 */
namespace Calleza.Packets {
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    using Calleza.Enums;

    public class SM_VISIBILITY_SETTINGS_CHANGE_RESULT : MSPacket {

        public Calleza.Enums.VisibilityChangeResult       result; // *

        public SM_VISIBILITY_SETTINGS_CHANGE_RESULT() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
            this.result = (Calleza.Enums.VisibilityChangeResult)protocol.ReadEnum(buffer, typeof(Calleza.Enums.VisibilityChangeResult));
            base.ReadPacketData(protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
            // The (byte) cast keeps only the low 8 bits, so result values must lie in 0 to 255;
            // value 2 goes out as byte 2.
            protocol.WriteByte(buffer, (byte)this.result);
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
