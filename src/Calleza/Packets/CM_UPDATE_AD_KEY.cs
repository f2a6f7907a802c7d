/*
 * Sends a new adKey as a single string. Read and write each touch only that field, and the
 * MSPacket base call puts nothing else into the buffer.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class CM_UPDATE_AD_KEY : MSPacket
    {
    	public string adKey;
        public CM_UPDATE_AD_KEY() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			 this.adKey = protocol.ReadString(buffer);
			 base.ReadPacketData (protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			protocol.WriteString(buffer, this.adKey);
			 base.WritePacketData (protocol, buffer, pf);
        }
    }
}
