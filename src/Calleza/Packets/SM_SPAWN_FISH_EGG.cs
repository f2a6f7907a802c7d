/*
 * Sends a frame number plus a list of fish egg objects. Each egg is a nested packet: the packet
 * factory builds it from the buffer on read, and it writes its own body on write. A short count
 * comes before the list and a short prefix before each element.
 */
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_SPAWN_FISH_EGG : TSPacket
    {

        // Receive From Server Packet

        public int FrameNumber;
        public FishEggData[] spawnedFishEggs;

        public SM_SPAWN_FISH_EGG()
        
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.FrameNumber = protocol.ReadInt(buffer);
            // A zero count leaves an empty array and skips the loop. A negative count makes the
            // array allocation throw.
            this.spawnedFishEggs = new FishEggData[buffer.getShort()];
            for(int i = 0, i_len = this.spawnedFishEggs.Length; i < i_len; i++)
            {
                // The prefix l is taken as the element's byte length. After the factory reads the
                // egg, the position is set to pos + l, so with pos 40 and l 12 reading resumes at
                // 52, however many bytes the egg consumed.
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.spawnedFishEggs[i] = (FishEggData)pf.CreatePacket(buffer, null);
                buffer.position(pos + l);
            }
            
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.FrameNumber);
            protocol.WriteShort(buffer, this.spawnedFishEggs.Length);
            for( int i = 0, i_len = this.spawnedFishEggs.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.spawnedFishEggs[i].SetPacketId(pf.GetPacketId(this.spawnedFishEggs[i]));
                this.spawnedFishEggs[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
