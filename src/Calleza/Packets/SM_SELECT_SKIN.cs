/*
 * A server message with the fish id and skin id fields of CM_SELECT_SKIN plus a SkinSelectResult.
 * These are encoded as two signed bytes and a byte-cast enum, before MSPacket's fields.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_SELECT_SKIN : MSPacket
    {
        public sbyte fishId;
        public sbyte skinId;

        public SkinSelectResult result;

        public SM_SELECT_SKIN()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.fishId = protocol.ReadSByte(buffer);
            this.skinId = protocol.ReadSByte(buffer);

            // The result is read last among this class's own fields because WritePacketData writes
            // it after both ids; moving either call breaks the match.
            this.result = (SkinSelectResult)protocol.ReadEnum(buffer, typeof(SkinSelectResult));

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteSByte(buffer, this.fishId);
            protocol.WriteSByte(buffer, this.skinId);

            protocol.WriteByte(buffer, (byte)this.result);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
