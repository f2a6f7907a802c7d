/*
 * Sends the full world snapshot: the current frame, nested world and settings objects, the player
 * id, and lists of eaters, seaweeds, fish eggs and special objects. After those come the frame
 * start time, a target eater id, and a tail of game-over frame, coin cost, region and three float
 * multipliers. Single nested objects and list entries share one framing, a short length prefix
 * followed by a body the packet factory builds on read. Both overrides walk the fields in one
 * fixed order and call the base TSPacket last.
 */
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    /// <summary>
    /// WorldData, SettingsData and all four arrays must be non-null before writing, because the
    /// writer dereferences each of them.
    /// </summary>
    public class SM_WORLD_INFO : TSPacket
    {
        public int CurrentFrame;

        public WorldData WorldData;
		
        public SettingsData SettingsData;
		
		public long PlayerId;

        public EaterData[] Eaters;
        public SeaWeedData[] SeaWeeds;
        public FishEggData[] FishEggs;

        public long FrameStartTimeMs;
        public short targetEaterId;
        public SpecialObjectData[] SpecialObjects;
        public int GameOverFrame;
        public int ResumeCostCoins;
        public sbyte worldRegionId;
        public float skillCooldownMultiplier;
        public float respawnTimeMultiplier;
        public float evolutionFoodCostMultiplier;

        public SM_WORLD_INFO()
        
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.CurrentFrame = protocol.ReadInt(buffer);
            // WorldData is a single nested packet. It is framed like a list entry but has no count
            // in front.
            int l = protocol.ReadShort(buffer);
            int pos = buffer.Position;
            this.WorldData = (WorldData)pf.CreatePacket(buffer, null);
            // Jumping to pos + l, rather than keeping the factory's read position, keeps the
            // settings prefix aligned. With pos 8 and l 20, the next short is read at 28.
            buffer.position(pos + l);

            int l2 = protocol.ReadShort(buffer);
            int pos2 = buffer.Position;
            this.SettingsData = (SettingsData)pf.CreatePacket(buffer, null);
            buffer.position(pos2 + l2);
            
            // PlayerId is read only after both nested objects have been skipped by their length
            // prefixes.
            this.PlayerId = protocol.ReadLong(buffer);
            
            // read eaters
            this.Eaters = new EaterData[buffer.getShort()];
            // Each list entry uses its own prefix and saved position, so a short or long entry
            // body cannot misalign the next one.
            for(int i = 0, i_len = this.Eaters.Length; i < i_len; i++)
            {
                int l3 = protocol.ReadShort(buffer);
                int pos3 = buffer.Position;
                this.Eaters[i] = (EaterData)pf.CreatePacket(buffer, null);
                buffer.position(pos3 + l3);
            }

            this.SeaWeeds = new SeaWeedData[buffer.getShort()];
            for(int i=0, i_len = this.SeaWeeds.Length; i<i_len; i++)
            {
                int l4 = protocol.ReadShort(buffer);
                int pos4 = buffer.Position;
                this.SeaWeeds[i] = (SeaWeedData)pf.CreatePacket(buffer, null);
                buffer.position(pos4 + l4);
            }
            this.FishEggs = new FishEggData[buffer.getShort()];
            for(int i = 0, i_len = this.FishEggs.Length; i < i_len; i++)
            {
                int l5 = protocol.ReadShort(buffer);
                int pos5 = buffer.Position;
                this.FishEggs[i] = (FishEggData)pf.CreatePacket(buffer, null);
                buffer.position(pos5 + l5);
            }
            // FrameStartTimeMs and targetEaterId sit between the fish egg list and the special
            // object list, so the four lists are not contiguous on the wire.
            this.FrameStartTimeMs = protocol.ReadLong(buffer);
            this.targetEaterId = protocol.ReadShort(buffer);
            this.SpecialObjects = new SpecialObjectData[buffer.getShort()];
            for(int i = 0, i_len = this.SpecialObjects.Length; i < i_len; i++)
            {
                int l6 = protocol.ReadShort(buffer);
                int pos6 = buffer.Position;
                this.SpecialObjects[i] = (SpecialObjectData)pf.CreatePacket(buffer, null);
                buffer.position(pos6 + l6);
            }
            // The tail fields are fixed-size: two ints, one signed byte and three floats, read in
            // the same order they are written.
            this.GameOverFrame = protocol.ReadInt(buffer);
            this.ResumeCostCoins = protocol.ReadInt(buffer);
            this.worldRegionId = protocol.ReadSByte(buffer);
            this.skillCooldownMultiplier = protocol.ReadFloat(buffer);
            this.respawnTimeMultiplier = protocol.ReadFloat(buffer);
            this.evolutionFoodCostMultiplier = protocol.ReadFloat(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteInt(buffer, this.CurrentFrame);
            // This short occupies the length slot the reader consumes before building WorldData.
            // The world body follows immediately after it.
            protocol.WriteShort(buffer, 0);
            this.WorldData.SetPacketId(pf.GetPacketId(this.WorldData));
            this.WorldData.WriteNestedPacketBody(protocol, buffer, pf);

            protocol.WriteShort(buffer, 0);
            // SettingsData is stamped with its factory id and written the same way as WorldData,
            // directly after its own prefix slot.
            this.SettingsData.SetPacketId(pf.GetPacketId(this.SettingsData));
            this.SettingsData.WriteNestedPacketBody(protocol, buffer, pf);

            protocol.WriteLong(buffer, this.PlayerId);
            
            // Each count comes from the array's Length, so the reader allocates matching arrays.
            // An empty array writes zero and skips its loop.
            protocol.WriteShort(buffer, this.Eaters.Length);
            for( int i = 0, i_len = this.Eaters.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.Eaters[i].SetPacketId(pf.GetPacketId(this.Eaters[i]));
                this.Eaters[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteShort(buffer, this.SeaWeeds.Length);
            for( int i = 0, i_len = this.SeaWeeds.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.SeaWeeds[i].SetPacketId(pf.GetPacketId(this.SeaWeeds[i]));
                this.SeaWeeds[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteShort(buffer, this.FishEggs.Length);
            for( int i = 0, i_len = this.FishEggs.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.FishEggs[i].SetPacketId(pf.GetPacketId(this.FishEggs[i]));
                this.FishEggs[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteLong(buffer, this.FrameStartTimeMs);
            // targetEaterId is written between the fish egg and special object lists, matching
            // where the reader expects it.
            protocol.WriteShort(buffer, this.targetEaterId);
            protocol.WriteShort(buffer, this.SpecialObjects.Length);
            for( int i = 0, i_len = this.SpecialObjects.Length; i < i_len ; i++)
            {
                protocol.WriteShort(buffer, 0);
                this.SpecialObjects[i].SetPacketId(pf.GetPacketId(this.SpecialObjects[i]));
                this.SpecialObjects[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            // The tail is written in the reader's order: game-over frame, coin cost, region id,
            // then the cooldown, respawn and food cost multipliers.
            protocol.WriteInt(buffer, this.GameOverFrame);
            protocol.WriteInt(buffer, this.ResumeCostCoins);
            protocol.WriteSByte(buffer, this.worldRegionId);
            protocol.WriteFloat(buffer, this.skillCooldownMultiplier);
            protocol.WriteFloat(buffer, this.respawnTimeMultiplier);
            protocol.WriteFloat(buffer, this.evolutionFoodCostMultiplier);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
