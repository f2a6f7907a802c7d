/*
 * Packs one frame's worth of world changes into a single message: the frame number, twelve lists
 * in a fixed order, and the score at the end. Nine lists hold nested packets, each framed by a
 * short length prefix and built by the packet factory on read. The other three lists hold bare
 * short ids. Nothing on the wire names a list, so ReadPacketData and WritePacketData must visit
 * them in exactly the same order. The base TSPacket data comes after the score.
 */
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    /// <summary>
    /// Every array field must be non-null before WritePacketData runs, because each loop reads its
    /// Length. A list with no entries should be an empty array, which writes a count of zero.
    /// </summary>
    public class SM_WORLD_FRAME_UPDATE : TSPacket
    {
        public int Frame;

        /// <summary>
        /// Fish egg entries come first on the wire, directly after Frame.
        /// </summary>
        public FishEggData[] FishEggUpdateData;
        public EaterMovementUpdateData[] EaterMovementUpdateData;
        public EaterFoodUpdateData[] EaterFoodUpdateData;
        public EaterEatFoods[] foodsEaten;
        public EaterEatFishEgg[] fishEggsEaten;
        public EaterEatEater[] eatersEaten;
        public SeaWeedData[] SpawnedSeaWeed;
        public FoodData[] SpawnedFood;
        /// <summary>
        /// The deleted lists carry only short ids with no per-entry prefix, unlike the nested lists
        /// around them.
        /// </summary>
        public short[] deletedSeaWeeds;
        public short[] deletedFishEggs;
        /// <summary>
        /// This nested list sits between the deleted fish egg ids and the deleted special object
        /// ids. Keep that position when adding fields.
        /// </summary>
        public EaterEatSpecialObject[] SpecialObjectEaten;
        public short[] deletedSpecialObjects;
        /// <summary>
        /// The score is the last subclass field, after every list.
        /// </summary>
        public int score;

        public SM_WORLD_FRAME_UPDATE()
        
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.Frame = protocol.ReadInt(buffer);

            // Each nested list follows one pattern: a count, then for each entry a short length,
            // the saved position, the factory-built object, and a jump to the saved position plus
            // that length.
            this.FishEggUpdateData = new FishEggData[buffer.getShort()];
            for(int i = 0, i_len = this.FishEggUpdateData.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.FishEggUpdateData[i] = (FishEggData)pf.CreatePacket(buffer, null);
                // With pos 200 and l 16, the next entry's prefix is read at 216 even if the
                // factory consumed only 14 bytes. That way a nested body cannot shift the later
                // lists.
                buffer.position(pos + l);
            }
            this.EaterMovementUpdateData = new EaterMovementUpdateData[buffer.getShort()];
            for(int i = 0, i_len = this.EaterMovementUpdateData.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.EaterMovementUpdateData[i] = (EaterMovementUpdateData)pf.CreatePacket(buffer, null);
                buffer.position(pos + l);
            }
            this.EaterFoodUpdateData = new EaterFoodUpdateData[buffer.getShort()];
            for(int i = 0, i_len = this.EaterFoodUpdateData.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.EaterFoodUpdateData[i] = (EaterFoodUpdateData)pf.CreatePacket(buffer, null);
                buffer.position(pos + l);
            }
            this.foodsEaten = new EaterEatFoods[buffer.getShort()];
            for(int i = 0, i_len = this.foodsEaten.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.foodsEaten[i] = (EaterEatFoods)pf.CreatePacket(buffer, null);
                buffer.position(pos + l);
            }
            this.fishEggsEaten = new EaterEatFishEgg[buffer.getShort()];
            for(int i = 0, i_len = this.fishEggsEaten.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.fishEggsEaten[i] = (EaterEatFishEgg)pf.CreatePacket(buffer, null);
                buffer.position(pos + l);
            }
            this.eatersEaten = new EaterEatEater[buffer.getShort()];
            for(int i = 0, i_len = this.eatersEaten.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.eatersEaten[i] = (EaterEatEater)pf.CreatePacket(buffer, null);
                buffer.position(pos + l);
            }
            this.SpawnedSeaWeed = new SeaWeedData[buffer.getShort()];
            for(int i = 0, i_len = this.SpawnedSeaWeed.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.SpawnedSeaWeed[i] = (SeaWeedData)pf.CreatePacket(buffer, null);
                buffer.position(pos + l);
            }
            this.SpawnedFood = new FoodData[buffer.getShort()];
            for(int i = 0, i_len = this.SpawnedFood.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.SpawnedFood[i] = (FoodData)pf.CreatePacket(buffer, null);
                buffer.position(pos + l);
            }
            // Deleted seaweed ids are plain shorts. For a count of 2, the loop reads exactly two
            // more shorts and no length prefixes.
            this.deletedSeaWeeds = new short[buffer.getShort()];
            for(int i = 0, i_len = this.deletedSeaWeeds.Length; i < i_len; i++)
            {
                this.deletedSeaWeeds[i] = protocol.ReadShort(buffer);
            }
            this.deletedFishEggs = new short[buffer.getShort()];
            for(int i = 0, i_len = this.deletedFishEggs.Length; i < i_len; i++)
            {
                this.deletedFishEggs[i] = protocol.ReadShort(buffer);
            }
            // A nested list resumes here after two plain id lists, so the reader switches back to
            // the prefix-and-jump pattern.
            this.SpecialObjectEaten = new EaterEatSpecialObject[buffer.getShort()];
            for(int i = 0, i_len = this.SpecialObjectEaten.Length; i < i_len; i++)
            {
                int l = protocol.ReadShort(buffer);
                int pos = buffer.Position;
                this.SpecialObjectEaten[i] = (EaterEatSpecialObject)pf.CreatePacket(buffer, null);
                buffer.position(pos + l);
            }
            this.deletedSpecialObjects = new short[buffer.getShort()];
            for(int i = 0, i_len = this.deletedSpecialObjects.Length; i < i_len; i++)
            {
                this.deletedSpecialObjects[i] = protocol.ReadShort(buffer);
            }
            // The score is read only after all twelve lists, so a wrong count in any list above
            // also shifts this value.
            this.score = protocol.ReadInt(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.Frame);

            // Each count is taken from the array's own Length, so the reader allocates the same
            // number of entries.
            protocol.WriteShort(buffer, this.FishEggUpdateData.Length);
            for( int i = 0, i_len = this.FishEggUpdateData.Length; i < i_len ; i++)
            {
                // This short goes in the slot the reader takes as the entry length, and the entry
                // body is written directly after it.
                protocol.WriteShort(buffer, 0);
                // The entry is stamped with the id the factory reports for it before its body is
                // written.
                this.FishEggUpdateData[i].SetPacketId(pf.GetPacketId(this.FishEggUpdateData[i]));
                this.FishEggUpdateData[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteShort(buffer, this.EaterMovementUpdateData.Length);
            for( int i = 0, i_len = this.EaterMovementUpdateData.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.EaterMovementUpdateData[i].SetPacketId(pf.GetPacketId(this.EaterMovementUpdateData[i]));
                this.EaterMovementUpdateData[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteShort(buffer, this.EaterFoodUpdateData.Length);
            for( int i = 0, i_len = this.EaterFoodUpdateData.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.EaterFoodUpdateData[i].SetPacketId(pf.GetPacketId(this.EaterFoodUpdateData[i]));
                this.EaterFoodUpdateData[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteShort(buffer, this.foodsEaten.Length);
            for( int i = 0, i_len = this.foodsEaten.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.foodsEaten[i].SetPacketId(pf.GetPacketId(this.foodsEaten[i]));
                this.foodsEaten[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteShort(buffer, this.fishEggsEaten.Length);
            for( int i = 0, i_len = this.fishEggsEaten.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.fishEggsEaten[i].SetPacketId(pf.GetPacketId(this.fishEggsEaten[i]));
                this.fishEggsEaten[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteShort(buffer, this.eatersEaten.Length);
            for( int i = 0, i_len = this.eatersEaten.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.eatersEaten[i].SetPacketId(pf.GetPacketId(this.eatersEaten[i]));
                this.eatersEaten[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteShort(buffer, this.SpawnedSeaWeed.Length);
            for( int i = 0, i_len = this.SpawnedSeaWeed.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.SpawnedSeaWeed[i].SetPacketId(pf.GetPacketId(this.SpawnedSeaWeed[i]));
                this.SpawnedSeaWeed[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteShort(buffer, this.SpawnedFood.Length);
            for( int i = 0, i_len = this.SpawnedFood.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.SpawnedFood[i].SetPacketId(pf.GetPacketId(this.SpawnedFood[i]));
                this.SpawnedFood[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            // Plain id lists are written as a count followed by raw shorts. This matches the
            // reader's loops, which expect no length prefix.
            protocol.WriteShort(buffer, this.deletedSeaWeeds.Length);
            for( int i = 0, i_len = this.deletedSeaWeeds.Length; i < i_len ; i++)
                protocol.WriteShort(buffer, this.deletedSeaWeeds[i]);
            protocol.WriteShort(buffer, this.deletedFishEggs.Length);
            for( int i = 0, i_len = this.deletedFishEggs.Length; i < i_len ; i++)
                protocol.WriteShort(buffer, this.deletedFishEggs[i]);
            // The eaten special objects list uses the nested framing again, between the two plain
            // id lists, as on the read side.
            protocol.WriteShort(buffer, this.SpecialObjectEaten.Length);
            for( int i = 0, i_len = this.SpecialObjectEaten.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.SpecialObjectEaten[i].SetPacketId(pf.GetPacketId(this.SpecialObjectEaten[i]));
                this.SpecialObjectEaten[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteShort(buffer, this.deletedSpecialObjects.Length);
            for( int i = 0, i_len = this.deletedSpecialObjects.Length; i < i_len ; i++)
                protocol.WriteShort(buffer, this.deletedSpecialObjects[i]);
            // The score is written after every list, at the same point the reader expects it.
            protocol.WriteInt(buffer, this.score);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
