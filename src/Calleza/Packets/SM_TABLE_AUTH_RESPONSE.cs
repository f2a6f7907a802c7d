/*
 * Carries one TableAuthResponse value, written with WriteByte and read back through ReadEnum. With
 * no base call, that value is the entire body, so values must fit in 0–255.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
    public class SM_TABLE_AUTH_RESPONSE : Packet
    {
    	public TableAuthResponse authResponse;
        public SM_TABLE_AUTH_RESPONSE() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        	this.authResponse = (TableAuthResponse) protocol.ReadEnum (buffer, typeof ( TableAuthResponse ) );
        }
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
			protocol.WriteByte(buffer, (byte) this.authResponse);
        }
    }
}
