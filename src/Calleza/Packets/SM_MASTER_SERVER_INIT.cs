/*
 * Carries one long, serverTime, as its entire body, read and written in the same slot. The class
 * derives from Packet and calls no base method.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
    public class SM_MASTER_SERVER_INIT : Packet
    {
    	public long serverTime;
        public SM_MASTER_SERVER_INIT() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        	this.serverTime = protocol.ReadLong(buffer);
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        	protocol.WriteLong(buffer, serverTime);
        }
    }
}
