using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
using Enums;
/// <summary>
/// What every friend record carries: player id, name, Facebook id and online flag, in that order.
/// A pending friend request is this alone; FriendPD adds the friend's activity and game state.
/// </summary>
public class FriendDataBasePD : Packet
{
   public long id;
   public string displayName;
   public string facebookId;
   public bool online;
   
   public FriendDataBasePD ()
   {
   }
   
   /// <summary>
   /// The friend's activity: FriendPD's own field, NONE for a record that carries none.
   /// </summary>
   public FriendActivity Activity
   {
      get
      {
         FriendPD friend = this as FriendPD;
         return friend != null ? friend.activity : FriendActivity.NONE;
      }
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      id = protocol.ReadLong( buffer );
      displayName = protocol.ReadString( buffer );
      facebookId = protocol.ReadString( buffer );
      online = protocol.ReadBool( buffer );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteLong( buffer, id );
      protocol.WriteString( buffer, displayName );
      protocol.WriteString( buffer, facebookId );
      protocol.WriteBool( buffer, online );
   }
}
}
