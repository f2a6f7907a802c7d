/*
 * Describes one special object: a short unique id, an enum type, a signed sub-type, a nested
 * Vector2 position and a float radius. The position is framed like any nested packet, with a short
 * length prefix and a factory-built body. So this class reads its own flat fields and also hosts a
 * nested read, then calls the base TSPacket last.
 */
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SpecialObjectData : TSPacket
    {
        public short uniqueId;
        public SpecialObjectType type;
        public sbyte subType;
        public Vector2 position;
        public float radius;

        public SpecialObjectData()
        
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.uniqueId = protocol.ReadShort(buffer);
            // The type enum is read through ReadEnum, while the writer emits it as a single byte
            // through a cast.
            this.type = (SpecialObjectType)protocol.ReadEnum(buffer, typeof(SpecialObjectType));
            this.subType = protocol.ReadSByte(buffer);
            // After the factory builds the position, the buffer jumps to pos + l, so radius is
            // read from the point the length prefix declares.
            int l = protocol.ReadShort(buffer);
            int pos = buffer.Position;
            this.position = (Vector2)pf.CreatePacket(buffer, null);
            buffer.position(pos + l);
            this.radius = protocol.ReadFloat(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.uniqueId);
            // Casting to byte keeps only the low eight bits, so SpecialObjectType values must fit
            // in a byte to round-trip.
            protocol.WriteByte(buffer, (byte)this.type);
            protocol.WriteSByte(buffer, this.subType);
            // This short fills the slot the reader takes as the position's length. position must
            // be non-null, because it is dereferenced for SetPacketId.
            protocol.WriteShort(buffer, 0);
            this.position.SetPacketId(pf.GetPacketId(this.position));
            this.position.WriteNestedPacketBody(protocol, buffer, pf);
            protocol.WriteFloat(buffer, this.radius);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
