/*
 * Carries two strings, signedData and then reciptData, from a Google in-app purchase. Both methods
 * use the same order, signedData first. Swapping the two lines in only one of the methods would
 * exchange the values on the other end. The MSPacket base call adds no bytes.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class CM_GOOGLE_APP_PURCHASE : MSPacket
    {
        public string signedData;
        public string reciptData;
        public CM_GOOGLE_APP_PURCHASE() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.signedData = protocol.ReadString(buffer);
            this.reciptData = protocol.ReadString(buffer);
            base.ReadPacketData (protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteString(buffer, this.signedData);
            protocol.WriteString(buffer, this.reciptData);
            base.WritePacketData (protocol, buffer, pf);
        }
    }
}
