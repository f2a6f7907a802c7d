/*
 * A client request that picks a skin for a fish. It sends a signed-byte fish id and a signed-byte
 * skin id, then MSPacket's fields. SM_SELECT_SKIN carries the same two ids plus a result.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class CM_SELECT_SKIN : MSPacket
    {
        /// <summary>
        /// Both ids are sbyte values, so they must fit within -128 to 127.
        /// </summary>
        public sbyte fishId;
        public sbyte skinId;

        public CM_SELECT_SKIN()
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
