/*
 * Request with one long playerId, encoded ahead of the MSPacket fields and decoded in the same
 * order.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* Send Gift to Friends */
public class CM_GIVE_GIFT : MSPacket
{
   /// <summary>
   /// Same name and type as SM_GIVE_GIFT_RESPONSE.playerId, which is also the first field read and
   /// written there.
   /// </summary>
   public long playerId;
   
   public CM_GIVE_GIFT ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      playerId = protocol.ReadLong( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteLong( buffer, playerId );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
