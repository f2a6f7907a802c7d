/*
 * A ping with an empty data section: both methods only delegate to MSPacket, whose read and write
 * are empty. No field of its own is read or written.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;

namespace Calleza.Packets
{
    public class MASTER_PING : MSPacket, PreloadingPacket
    {
    	
        public MASTER_PING() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			
			 base.ReadPacketData (protocol, buffer, pf);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			
			 base.WritePacketData (protocol, buffer, pf);
        }
    }
}
