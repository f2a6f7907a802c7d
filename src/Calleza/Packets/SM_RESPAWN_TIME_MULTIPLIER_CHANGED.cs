/*
 * Carries one float, the respawn time multiplier, followed by the MSPacket base data. The read
 * side takes the float first and then defers to the base, matching the write order.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
namespace Calleza.Packets
{
    public class SM_RESPAWN_TIME_MULTIPLIER_CHANGED : MSPacket
    {
        public float respawnTimeMultiplier;
        public SM_RESPAWN_TIME_MULTIPLIER_CHANGED()
        {

        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            respawnTimeMultiplier = protocol.ReadFloat(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteFloat(buffer, respawnTimeMultiplier);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
