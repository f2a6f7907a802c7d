/*
 * Reply to a gift claim: a GiftResult followed by a short-counted array of FishbowlContent
 * rewards. Each reward is a size-prefixed nested packet created by the factory. Writing emits the
 * result as one byte, then the count, then each reward's prefix and body in array order.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
using Enums;
public class SM_CLAIM_GIFT_RESPONSE : MSPacket
{
   public GiftResult result;
   public FishbowlContent[] rewards;
   
   public SM_CLAIM_GIFT_RESPONSE ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      
      result = (GiftResult)protocol.ReadEnum( buffer, typeof( GiftResult ) );
      // A count of 0 leaves rewards empty. Each iteration consumes one size short plus its block
      // and then jumps to the block's end, so a nested read that stops early does not misalign the
      // next reward.
      int count = buffer.getShort ();
      rewards = new FishbowlContent[ count];
      for ( int counter = 0; counter < count; counter++ ) 
      {
         int sizeofBlock = protocol.ReadShort( buffer );
         int startPosition = buffer.Position;
         rewards[ counter ] = (FishbowlContent) pf.CreatePacket( buffer, null );
         buffer.position ( startPosition + sizeofBlock );
      }

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteByte( buffer, (byte)result );
      protocol.WriteShort( buffer, rewards.Length );
      for ( int counter = 0; counter < rewards.Length; counter++ ) 
      {
         // A short is written ahead of each nested body, in the slot the reader takes as that
         // block's size.
         protocol.WriteShort( buffer, 0 );
         rewards[ counter ].SetPacketId( pf.GetPacketId( rewards[ counter ] ) );
         rewards[ counter ].WriteNestedPacketBody( protocol, buffer, pf );
      }

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
