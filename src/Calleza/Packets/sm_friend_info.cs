/*
 * Carries a batch of FriendPD records plus a firstPacket flag. Each friend is a size-prefixed
 * nested packet built by the factory and cast to FriendPD. The flag follows the whole list on both
 * sides.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class SM_FRIEND_INFO : MSPacket
{
   public FriendPD[] friendsList;
   /// <summary>
   /// This is read only after every friend block, so its position depends on the list having been
   /// stepped through block by block.
   /// </summary>
   public bool firstPacket;
   
   public SM_FRIEND_INFO ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      int count = buffer.getShort ();
      friendsList = new FriendPD[ count];
      for ( int counter = 0; counter < count; counter++ ) 
      {
         // A count of 2 reads a size, a block, a size and a block; the cast to FriendPD throws if
         // the factory returns a different packet type.
         int sizeofBlock = protocol.ReadShort( buffer );
         int startPosition = buffer.Position;
         friendsList[ counter ] = (FriendPD) pf.CreatePacket( buffer, null );
         buffer.position ( startPosition + sizeofBlock );
      }
      
      firstPacket = protocol.ReadBool( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteShort( buffer, friendsList.Length );
      foreach ( FriendPD friend in friendsList ) 
      {
         protocol.WriteShort( buffer, 0 );
         friend.SetPacketId( pf.GetPacketId( friend ) );
         friend.WriteNestedPacketBody( protocol, buffer, pf );
      }
      
      protocol.WriteBool( buffer, firstPacket );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
