/*
 * A client update that pairs an int frame number with a direction. The direction is a nested
 * Vector2 packet behind a short length prefix, and TSPacket's data follows it.
 */
namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;
    

    public class CM_UPDATE_DIRECTION : TSPacket
    {
        public int      CurrentFrame;    // to identify the exact time...
        public Vector2  Direction;

        public CM_UPDATE_DIRECTION()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.CurrentFrame = protocol.ReadInt(buffer);

            // This short is the nested packet's length. After CreatePacket parses the Vector2, the
            // cursor is set to start plus len so the next read begins right after the nested
            // bytes.
            var len = protocol.ReadShort(buffer);
            var start = buffer.Position;

            this.Direction = (Vector2)pf.CreatePacket(buffer, null);
            buffer.position(start + len);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.CurrentFrame);

            // Writes the short slot that the reader takes as the nested length, then writes the
            // Vector2 with its packet id taken from the factory.
            protocol.WriteShort(buffer, 0);

            this.Direction.SetPacketId(pf.GetPacketId(this.Direction));
            this.Direction.WriteNestedPacketBody(protocol, buffer, pf);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
