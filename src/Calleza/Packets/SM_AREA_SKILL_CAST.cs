/*
 * The area-effect variant of SM_SKILL_CAST. Its effect-type byte and float radius are encoded
 * first, then every SM_SKILL_CAST field. SM_CIRCLE_SECTOR_AREA_SKILL_CAST in turn puts its own
 * fields before these.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_AREA_SKILL_CAST : SM_SKILL_CAST
    {
        public AreaEffectType effectType;

        public float radius;

        public SM_AREA_SKILL_CAST()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.effectType = (AreaEffectType)protocol.ReadEnum(buffer, typeof(AreaEffectType));
            this.radius = protocol.ReadFloat(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // The effect type is cast to a byte, so its value must lie between 0 and 255.
            protocol.WriteByte(buffer, (byte)this.effectType);
            protocol.WriteFloat(buffer, this.radius);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
