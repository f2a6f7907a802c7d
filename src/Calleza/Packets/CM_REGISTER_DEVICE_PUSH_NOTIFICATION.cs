/*
 * Client message sending one push-notification registration id as a string. The id is placed
 * before the MSPacket base data when reading and when writing, so the two methods stay in step and
 * the base data is found after it.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    public class CM_REGISTER_DEVICE_PUSH_NOTIFICATION : MSPacket
    {
		public string pushNotificationRegId;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			pushNotificationRegId = protocol.ReadString(buffer);
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			protocol.WriteString(buffer, pushNotificationRegId);
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
