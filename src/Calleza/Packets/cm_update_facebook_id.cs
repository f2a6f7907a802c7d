/*
 * Sends two strings, facebookId then facebookEmail, before the MSPacket fields, and reads them
 * back in that order.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class CM_UPDATE_FACEBOOK_ID : MSPacket
{
   public string facebookId;
   public string facebookEmail;
   
   public CM_UPDATE_FACEBOOK_ID ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      // Order matters here: both fields are strings, so swapping either the reads or the writes
      // would not fail but would quietly exchange the two values.
      facebookId = protocol.ReadString( buffer );
      
      facebookEmail = protocol.ReadString( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteString( buffer, facebookId );
      
      protocol.WriteString( buffer, facebookEmail );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
