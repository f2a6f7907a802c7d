/*
 * A skill cast carrying one onOff bool, which comes before all of the SM_SKILL_CAST fields on the
 * wire.
 */
namespace Calleza.Packets
{
    using Calleza.Enums;

    using BranoVex.Network;
    using BranoVex.Network.Buffer;
    using BranoVex.Network.Packets;

    public class SM_TOGGLE_SKILL_CAST : SM_SKILL_CAST
    {

        public bool onOff;

        public SM_TOGGLE_SKILL_CAST()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            // onOff must be read first because WritePacketData writes it before calling base.
            this.onOff = protocol.ReadBool(buffer);
            
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteBool(buffer, this.onOff);
            
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
