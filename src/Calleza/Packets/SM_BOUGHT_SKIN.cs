/*
 * A server record of one bought skin, held as a signed-byte fish id and skin id ahead of
 * MSPacket's fields. SM_BOUGHT_SKINS nests a list of these, each behind a short length prefix.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_BOUGHT_SKIN : MSPacket
    {
        /// <summary>
        /// Both ids are sbyte values, so they must fit within -128 to 127.
        /// </summary>
        public sbyte fishId;
        public sbyte skinId;

        public SM_BOUGHT_SKIN()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.fishId = protocol.ReadSByte(buffer);
            this.skinId = protocol.ReadSByte(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteSByte(buffer, this.fishId);
            protocol.WriteSByte(buffer, this.skinId);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
