/*
 * Wraps one FriendPD as a size-prefixed nested packet, followed by a supressNotification flag.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* New friends was received or update to friend */
public class SM_NEW_FRIEND_DATA : MSPacket
{   
   public FriendPD friendData;
   public bool supressNotification;
   
   public SM_NEW_FRIEND_DATA ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      // There is a single nested block here: a size short, a factory-created FriendPD, then a seek
      // to the block's end so the flag is read right after it.
      int sizeofBlock = protocol.ReadShort( buffer );
      int startPosition = buffer.Position;
      friendData = (FriendPD) pf.CreatePacket( buffer, null );
      buffer.position ( startPosition + sizeofBlock );
      
      supressNotification = protocol.ReadBool( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      // friendData must be non-null; it gets its factory packet id before its body is written,
      // just as each element does in SM_FRIEND_INFO.
      protocol.WriteShort( buffer, 0 );
      friendData.SetPacketId( pf.GetPacketId( friendData ) );
      friendData.WriteNestedPacketBody( protocol, buffer, pf );
      
      protocol.WriteBool( buffer, supressNotification );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
