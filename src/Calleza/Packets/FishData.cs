/*
 * Holds one fish's tuning values as a network packet and reads or writes them in a single fixed
 * order: three floats, three shorts, an sbyte, a short, then a length-prefixed nested skill
 * packet. ReadPacketData and WritePacketData must keep the same field order, or every later field
 * is misread. EvolutionFoodCost adds a world-wide multiplier on top of the raw cost.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using EatMe.Scripts.GameData;
using UnityEngine;

namespace Calleza.Packets
{
    public class FishData : Packet
    {
        /** The speed */
        public float speed;
        /** The turningSpeed */
        public float turningSpeed;
        /** The splitDistance */
        public float splitDistance;
        /** The evolutionFoodCost */
        // evolution food cost
        public short evolutionFoodCost;
        /** The maxFoodCount */
        public short maxFoodCount;
        /** The respawnFoodCount */
        public short respawnFoodCount;
        /** The soundFxLvl */
        // sound fx level
        public sbyte soundFxLvl;
        /** The respawnTime */
        public short respawnTime;
        /** The skill */
        public SM_SKILL_INFO skill;

        public int EvolutionFoodCost
        {
            // The raw cost is scaled and then floored, so a cost of 10 with a multiplier of 1.25
            // gives 12.5, which becomes 12.
            get { return Mathf.FloorToInt(evolutionFoodCost * EatMe.Scripts.Util.MonoSingleton<WorldService>.Instance.EvolutionFoodCostMultiplier); }
        }

        override protected void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.speed = protocol.ReadFloat(buffer);
            this.turningSpeed = protocol.ReadFloat(buffer);
            this.splitDistance = protocol.ReadFloat(buffer);
            this.evolutionFoodCost = protocol.ReadShort(buffer);
            this.maxFoodCount = protocol.ReadShort(buffer);
            this.respawnFoodCount = protocol.ReadShort(buffer);
            this.soundFxLvl = protocol.ReadSByte(buffer);
            this.respawnTime = protocol.ReadShort(buffer);
            // The skill length is read before the nested packet so that reading can resume at a
            // known position afterwards.
            int skillLength = protocol.ReadShort(buffer);
            int skillPosition = buffer.Position;
            this.skill = (SM_SKILL_INFO)pf.CreatePacket(buffer);
            // This jumps to the saved start plus the declared length, however many bytes
            // CreatePacket consumed. For example, a start of 30 and a length of 12 resume at 42,
            // which skips any trailing bytes of the skill body.
            buffer.position(skillPosition + skillLength);
        }


        override protected void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteFloat(buffer, this.speed);
            protocol.WriteFloat(buffer, this.turningSpeed);
            protocol.WriteFloat(buffer, this.splitDistance);
            protocol.WriteShort(buffer, this.evolutionFoodCost);
            protocol.WriteShort(buffer, this.maxFoodCount);
            protocol.WriteShort(buffer, this.respawnFoodCount);
            protocol.WriteSByte(buffer, this.soundFxLvl);
            protocol.WriteShort(buffer, this.respawnTime);
            // A length slot, filled in once the nested body is written.
            protocol.WriteShort(buffer, (short)0);
            // The skill must be set before writing. It is given the id the factory maps to it
            // before its body is written after the length slot.
            skill.SetPacketId(pf.GetPacketId(skill));
            skill.WriteNestedPacketBody(protocol, buffer, pf);
        }


    }

}
