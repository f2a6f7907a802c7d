/*
 * Carries one MasterAuthResponse value, written as a byte and read back through ReadEnum. With no
 * base call, that value is the whole body. Enum values must fit in 0–255 to survive the cast.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
    public class SM_MASTER_AUTH_RESPONSE : Packet
    {
    	public MasterAuthResponse authResponse;
        public SM_MASTER_AUTH_RESPONSE() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        	this.authResponse = (MasterAuthResponse) protocol.ReadEnum ( buffer, typeof (MasterAuthResponse ) );
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        	protocol.WriteByte(buffer, (byte) this.authResponse);
        }
    }
}
