/*
 * Sends a list of food objects with no frame number. It has a short count, then for each item a
 * short prefix and a nested body. The packet factory builds the body on read, and the item writes
 * it itself on write.
 */
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_SPAWN_FOOD : TSPacket
    {

        // Receive From Server Packet

        public FoodData[] SpawnedFood;

        public SM_SPAWN_FOOD()
        
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.SpawnedFood = new FoodData[buffer.getShort()];
            for(int i = 0, i_len = this.SpawnedFood.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                // The cast throws InvalidCastException if the factory builds some other packet
                // type from these bytes.
                this.SpawnedFood[i] = (FoodData)pf.CreatePacket(buffer, null);
                buffer.position(pos + l);
            }
            
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.SpawnedFood.Length);
            for( int i = 0, i_len = this.SpawnedFood.Length; i < i_len ; i++)
            {
                // The reader treats this short as the item's length and saves its position right
                // after it, so the item body must directly follow. SetPacketId gives the item the
                // factory's id for it before the body is written.
                protocol.WriteShort(buffer, 0);
                this.SpawnedFood[i].SetPacketId(pf.GetPacketId(this.SpawnedFood[i]));
                this.SpawnedFood[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
