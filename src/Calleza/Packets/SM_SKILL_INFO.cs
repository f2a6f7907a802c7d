/*
 * A server description of one skill level. It holds the ids, name and description strings, type,
 * food cost and its modifier, cooldown, and two stat slots that each pair a SkillStatType with a
 * float. GetStatValue looks up a stat across the two slots.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_SKILL_INFO : MSPacket
    {
        public short skillId;

        public sbyte skillLvl;

        public string name;

        public string description;

        public SkillType skillType;

        public short foodCost;

        public float foodCostMod;

        public int cooldownMs;

        public SkillStatType statType;

        public float statValue;

        public SkillStatType statType2;

        public float statValue2;

        public SM_SKILL_INFO()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.skillId = protocol.ReadShort(buffer);
            this.skillLvl = protocol.ReadSByte(buffer);

            this.name = protocol.ReadString(buffer);
            this.description = protocol.ReadString(buffer);

            // From here the order mirrors WritePacketData: a type byte, a short cost, a float
            // modifier and an int cooldown. A mismatch would shift every later field, including
            // both stat slots.
            this.skillType = (SkillType)protocol.ReadEnum(buffer, typeof(SkillType));
            this.foodCost = protocol.ReadShort(buffer);
            this.foodCostMod = protocol.ReadFloat(buffer);
            this.cooldownMs = protocol.ReadInt(buffer);

            this.statType = (SkillStatType)protocol.ReadEnum(buffer, typeof(SkillStatType));
            this.statValue = protocol.ReadFloat(buffer);

            this.statType2 = (SkillStatType)protocol.ReadEnum(buffer, typeof(SkillStatType));
            this.statValue2 = protocol.ReadFloat(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.skillId);
            protocol.WriteSByte(buffer, this.skillLvl);

            protocol.WriteString(buffer, this.name);
            protocol.WriteString(buffer, this.description);

            // skillType and both stat types are cast to a byte, so their enum values must stay
            // within 0 to 255.
            protocol.WriteByte(buffer, (byte)this.skillType);
            protocol.WriteShort(buffer, this.foodCost);
            protocol.WriteFloat(buffer, this.foodCostMod);
            protocol.WriteInt(buffer, this.cooldownMs);

            protocol.WriteByte(buffer, (byte)this.statType);
            protocol.WriteFloat(buffer, this.statValue);

            protocol.WriteByte(buffer, (byte)this.statType2);
            protocol.WriteFloat(buffer, this.statValue2);

            base.WritePacketData(protocol, buffer, pf);
        }

        /// <summary>
        /// Checks statType first, then statType2, and returns 0 when neither matches. If both slots
        /// hold the same type, the first slot wins: slots (X, 1.5) and (X, 2.0) give 1.5 for X.
        /// </summary>
        public float GetStatValue(SkillStatType type)
        {
            if (this.statType == type) return this.statValue;
            if (this.statType2 == type) return this.statValue2;
            return 0;
        }
    }
}
