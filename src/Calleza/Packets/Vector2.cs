/*
 * Defines a two-float point that other packets embed as a nested object, for example
 * SpecialObjectData's position. X is read and written before Y, then comes the base TSPacket data.
 */
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class Vector2 : TSPacket
    {
        public float X;
        public float Y;

        public Vector2()
        
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // Swapping these two reads would exchange X and Y, because the floats carry no tags on
            // the wire.
            this.X = protocol.ReadFloat(buffer);
            this.Y = protocol.ReadFloat(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteFloat(buffer, this.X);
            protocol.WriteFloat(buffer, this.Y);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
