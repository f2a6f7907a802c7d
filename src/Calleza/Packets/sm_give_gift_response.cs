/*
 * Reply to a gift sent to a player: the target playerId as a long, then a GiftResult, ahead of the
 * MSPacket fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
using Enums;
public class SM_GIVE_GIFT_RESPONSE : MSPacket
{
   public long playerId;
   public GiftResult result;
   
   public SM_GIVE_GIFT_RESPONSE ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      playerId = protocol.ReadLong( buffer );
      
      result = (GiftResult)protocol.ReadEnum( buffer, typeof( GiftResult ) );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteLong( buffer, playerId );
      
      // The result is written as one byte through a cast while the reader uses ReadEnum, so
      // GiftResult values must fit in a byte to survive the round trip.
      protocol.WriteByte( buffer, (byte)result );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
