/*
 * Extends PublicPlayerInfoBasePD with a selected fish, a variable-length list of collected fishes,
 * a skin id and karma. Read and write use the same order: one sbyte, a short count followed by
 * that many sbytes, one sbyte, one int, and then the base fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class EMPublicPlayerInfoPD : PublicPlayerInfoBasePD
{
   public sbyte selectedFish;
   public sbyte[] collectedFishes;
   public sbyte fishSkinId;
   public int karma;
   
   public EMPublicPlayerInfoPD ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      selectedFish = protocol.ReadSByte( buffer );
      
      // The count is read straight from the buffer as a short; a count of 3 reads three sbytes. A
      // count of 0 gives an empty array and skips the loop, and a negative count makes the array
      // allocation throw.
      int count = buffer.getShort ();
      collectedFishes = new sbyte[ count];
      for ( int counter = 0; counter < count; counter++ ) 
      {
         collectedFishes[ counter ] = protocol.ReadSByte( buffer );
      }
      
      fishSkinId = protocol.ReadSByte( buffer );
      
      karma = protocol.ReadInt( buffer );
      
      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteSByte( buffer, selectedFish );
      
      // collectedFishes must be non-null here, because its Length is used directly for the count
      // prefix and the loop.
      protocol.WriteShort( buffer, collectedFishes.Length );
      for ( int counter = 0; counter < collectedFishes.Length; counter++ ) 
      {
         protocol.WriteSByte( buffer, collectedFishes[ counter ] );
      }
      
      protocol.WriteSByte( buffer, fishSkinId );
      
      protocol.WriteInt( buffer, karma );
      
      base.WritePacketData( protocol, buffer, pf );
   }
}
}
