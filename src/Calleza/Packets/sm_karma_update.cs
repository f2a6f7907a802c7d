/*
 * Pairs a player's long id with an int karma value, encoding the id first and then karma, before
 * the base fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* Karma was updated for a friend*/
public class SM_KARMA_UPDATE : MSPacket
{
   public long playerId;
   /// <summary>
   /// This has the same int type as the karma fields in FriendPD and EMPublicPlayerInfoPD.
   /// </summary>
   public int karma;
   
   public SM_KARMA_UPDATE ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      playerId = protocol.ReadLong( buffer );
      
      karma = protocol.ReadInt( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteLong( buffer, playerId );
      
      protocol.WriteInt( buffer, karma );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
