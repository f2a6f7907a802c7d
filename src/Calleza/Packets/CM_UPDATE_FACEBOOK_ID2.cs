/*
 * Serializes a Facebook id and then an email as two strings, followed by the MSPacket base body;
 * reading mirrors writing in the same order.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets
{
	public class CM_UPDATE_FACEBOOK_ID2 : MSPacket
	{
	    public string facebookId;
        public string facebookEmail;
	    protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
	        facebookId = protocol.ReadString(buffer);
            facebookEmail = protocol.ReadString(buffer);
	        base.ReadPacketData(protocol, buffer, pf);
	    }
	    protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf){
	        // The order must match ReadPacketData, or the email would be read into facebookId.
	        protocol.WriteString(buffer, facebookId);
            protocol.WriteString(buffer, facebookEmail);
	        base.WritePacketData(protocol, buffer, pf);
	    }
	}
}
