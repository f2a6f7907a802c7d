/*
 * A record of one eater eating another. It carries the eater id, eaten id, eat type and a new
 * primary eater id, all shorts except the type, which is cast to a byte, and TSPacket's fields
 * follow.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class EaterEatEater : TSPacket
    {
        public short            eaterId;         // eater
        public short            eatenId;         // food eaten
        public EaterEatType     type;
        /// <summary>
        /// This field is always written and read whatever the type is; if it is left unset it is
        /// sent as 0.
        /// </summary>
        public short            newPrimaryEaterId;     // if a primary eater eat another primary eater

        public EaterEatEater()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.eaterId    = protocol.ReadShort(buffer);
            this.eatenId    = protocol.ReadShort(buffer);
            this.type       = (EaterEatType)protocol.ReadEnum(buffer, typeof(EaterEatType));
            this.newPrimaryEaterId = protocol.ReadShort(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.eaterId);
            protocol.WriteShort(buffer, this.eatenId);
            // The type is cast to a byte, so enum values above 255 would lose their high bits.
            protocol.WriteByte(buffer, (byte)this.type);
            protocol.WriteShort(buffer, this.newPrimaryEaterId);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
