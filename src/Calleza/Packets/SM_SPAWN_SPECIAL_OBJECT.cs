/*
 * Sends a frame number plus a counted list of special objects, each framed by a short prefix and
 * read as a nested packet through the factory. The write side emits the same count, prefix and
 * body sequence, and the base TSPacket data follows the list.
 */
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_SPAWN_SPECIAL_OBJECT : TSPacket
    {

        // Receive From Server Packet

        public int FrameNumber;
        public SpecialObjectData[] spawnedSpecialObjects;

        public SM_SPAWN_SPECIAL_OBJECT()
        
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.FrameNumber = protocol.ReadInt(buffer);
            // A zero count yields an empty array and skips the loop. A negative count makes the
            // allocation throw.
            this.spawnedSpecialObjects = new SpecialObjectData[buffer.getShort()];
            for(int i = 0, i_len = this.spawnedSpecialObjects.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.spawnedSpecialObjects[i] = (SpecialObjectData)pf.CreatePacket(buffer, null);
                // Jumping to pos + l keeps the next element's prefix aligned even if the nested
                // read stopped short of or past that point.
                buffer.position(pos + l);
            }
            
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.FrameNumber);
            protocol.WriteShort(buffer, this.spawnedSpecialObjects.Length);
            // spawnedSpecialObjects must be non-null here, because both the count and the loop
            // bound read its Length.
            for( int i = 0, i_len = this.spawnedSpecialObjects.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.spawnedSpecialObjects[i].SetPacketId(pf.GetPacketId(this.spawnedSpecialObjects[i]));
                this.spawnedSpecialObjects[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
