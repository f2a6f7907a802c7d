/*
 * Carries an ip string, a port int and an auth token string, read and written in that order. It
 * derives from Packet rather than MSPacket and makes no base call, so these three fields are the
 * whole body it writes.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;

namespace Calleza.Packets
{
    public class SM_CONNECT_TO_TABLE : Packet
    {
        public string ip;
        public int port;
        public string authToken;

        public SM_CONNECT_TO_TABLE()
        {
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            ip = protocol.ReadString(buffer);
            port = protocol.ReadInt(buffer);
            authToken = protocol.ReadString(buffer);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, ip);
            protocol.WriteInt(buffer, port);
            protocol.WriteString(buffer, authToken);
        }
    }
}
