/*
 * A sector-shaped area skill cast. A float heading and an int angDeg lead the encoding, then come
 * SM_AREA_SKILL_CAST's effect type and radius, then SM_SKILL_CAST's frame, caster and type fields.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_CIRCLE_SECTOR_AREA_SKILL_CAST : SM_AREA_SKILL_CAST
    {
        public float heading;
        /// <summary>
        /// Carried as a 32-bit int, so a fractional part of the angle cannot be sent.
        /// </summary>
        public int angDeg;



        public SM_CIRCLE_SECTOR_AREA_SKILL_CAST()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {

            this.heading = protocol.ReadFloat(buffer);
            this.angDeg = protocol.ReadInt(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {

            protocol.WriteFloat(buffer, this.heading);
            protocol.WriteInt(buffer, this.angDeg);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
