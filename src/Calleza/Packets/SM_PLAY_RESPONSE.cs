/*
 * Holds a play response made of four strings followed by two integers. ReadPacketData and
 * WritePacketData visit the same fields in the same order and call the base MSPacket last.
 */
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
    public class SM_PLAY_RESPONSE : MSPacket
    {
        public string authToken;
        public string publicIP;
        public string localIP;
        public string publicHostname;
        public int port;
        public int wsPort;
        public SM_PLAY_RESPONSE()
        
        {
        }

        /// <summary>
        /// The fields carry no tags on the wire, and each read starts where the previous one
        /// stopped. Any reordering here must be mirrored in WritePacketData, or every later field
        /// is misread.
        /// </summary>
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.authToken = protocol.ReadString(buffer);
			this.publicIP = protocol.ReadString(buffer);
			this.localIP = protocol.ReadString(buffer);
			this.publicHostname = protocol.ReadString(buffer);
			this.port = protocol.ReadInt(buffer);
			this.wsPort = protocol.ReadInt(buffer);
            // The base packet's data follows the subclass fields on the wire, so this call comes
            // after them and matches the write order.
            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			protocol.WriteString(buffer, this.authToken);
			protocol.WriteString(buffer, this.publicIP);
			protocol.WriteString(buffer, this.localIP);
			protocol.WriteString(buffer, this.publicHostname);
			protocol.WriteInt(buffer, this.port);
			protocol.WriteInt(buffer, this.wsPort);
            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
