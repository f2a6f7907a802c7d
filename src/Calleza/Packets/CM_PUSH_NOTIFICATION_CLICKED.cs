/*
 * Client message carrying a push-notification key and a one-byte device type. Both are serialized
 * ahead of the MSPacket base data, the string first and then the signed byte. ReadPacketData and
 * WritePacketData must keep this identical order.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    public class CM_PUSH_NOTIFICATION_CLICKED : MSPacket
    {
        public string pnKey;
        /// <summary>
        /// As an sbyte it travels as a single byte with a range of -128 to 127.
        /// </summary>
        public sbyte deviceType;

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            pnKey = protocol.ReadString(buffer);
            deviceType = protocol.ReadSByte(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, pnKey);
            protocol.WriteSByte(buffer, deviceType);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
