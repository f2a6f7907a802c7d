/*
 * Carries two short arrays, hatIds then unlockedHatIds, each as a short count followed by its
 * elements, and then the base data. The reader rebuilds both arrays in that order, so reordering
 * one side breaks the other.
 */
namespace Calleza.Packets {
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_UNLOCKED_HATS : MSPacket {

        public short[]       hatIds; // [0xFF]
        public short[]       unlockedHatIds; // [0xFF]

        public SM_UNLOCKED_HATS() { }
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
            this.hatIds = new short[(int)buffer.getShort()];
            for(int i0=0;i0<this.hatIds.Length;i0++){
                    this.hatIds[ i0 ] = protocol.ReadShort(buffer);
            }
            // For example, hatIds {3, 7} and an empty unlockedHatIds go out as 2, 3, 7, 0, and the
            // zero count here yields an empty array.
            this.unlockedHatIds = new short[(int)buffer.getShort()];
            for(int i0=0;i0<this.unlockedHatIds.Length;i0++){
                    this.unlockedHatIds[ i0 ] = protocol.ReadShort(buffer);
            }
            base.ReadPacketData(protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
            // Both arrays must be non-null, since each Length is written.
            protocol.WriteShort(buffer,this.hatIds.Length);
            for(int i0=0;i0<this.hatIds.Length;i0++){
                protocol.WriteShort(buffer,this.hatIds[i0]);
            }
            protocol.WriteShort(buffer,this.unlockedHatIds.Length);
            for(int i0=0;i0<this.unlockedHatIds.Length;i0++){
                protocol.WriteShort(buffer,this.unlockedHatIds[i0]);
            }
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
