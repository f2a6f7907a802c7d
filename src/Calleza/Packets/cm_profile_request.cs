/*
 * Request carrying one long, uniqueId, placed before the MSPacket fields on both the read side and
 * the write side.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* request user information */
public class CM_PROFILE_REQUEST : MSPacket
{   
   /// <summary>
   /// It is read with ReadLong and written with WriteLong, so it must stay a long for both sides to
   /// agree on its width.
   /// </summary>
   public long uniqueId;
   
   public CM_PROFILE_REQUEST ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      uniqueId = protocol.ReadLong( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteLong( buffer, uniqueId );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
