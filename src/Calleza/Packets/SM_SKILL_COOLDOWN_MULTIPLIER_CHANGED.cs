/*
 * Carries one float, the skill cooldown multiplier, before the MSPacket base data. ReadPacketData
 * and WritePacketData both handle the float first and the base second, so the wire order is the
 * same both ways.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets
{
    public class SM_SKILL_COOLDOWN_MULTIPLIER_CHANGED : MSPacket
    {
        public float skillCooldownMultiplier;
        public SM_SKILL_COOLDOWN_MULTIPLIER_CHANGED()
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            skillCooldownMultiplier = protocol.ReadFloat(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteFloat(buffer, skillCooldownMultiplier);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
