/*
 * A client request that carries a target point as two floats, x then y, ahead of the TSPacket base
 * data. Read and write keep the same order so the coordinates are not swapped.
 */
namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class CM_MOVE_TOWARD_POINT : TSPacket
    {
        public float x;
        public float y;

        public CM_MOVE_TOWARD_POINT()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.x = protocol.ReadFloat(buffer);
            this.y = protocol.ReadFloat(buffer);

            // The base data is read after x and y, which mirrors WritePacketData.
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteFloat(buffer, this.x);
            protocol.WriteFloat(buffer, this.y);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
