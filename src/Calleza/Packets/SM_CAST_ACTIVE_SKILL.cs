/*
 * An active-skill cast that adds no fields to SM_SKILL_CAST. Both overrides just forward, so its
 * wire body is frame id, end frame id, caster id and skill type, followed by TSPacket's fields.
 */
namespace Calleza.Packets
{
    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_CAST_ACTIVE_SKILL : SM_SKILL_CAST
    {
        public SM_CAST_ACTIVE_SKILL()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
