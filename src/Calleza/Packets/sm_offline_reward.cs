/*
 * Offline reward notice: a long id, an OfflineRewardType, a short-counted list of string arguments
 * and a nested FishBowlTemplate reward. Both sides walk these in that order, with the reward last,
 * before MSPacket's own fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
using Enums;
public class SM_OFFLINE_REWARD : MSPacket
{
   public long id;
   public OfflineRewardType rewardType;
   public string[] args;
   public FishBowlTemplate reward;
   
   public SM_OFFLINE_REWARD ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      id = protocol.ReadLong( buffer );
      
      rewardType = (OfflineRewardType)protocol.ReadEnum( buffer, typeof( OfflineRewardType ) );
      
      // A count of 2 reads exactly two strings, and a count of 0 gives an empty args array.
      int count = buffer.getShort ();
      args = new string[ count];
      for ( int counter = 0; counter < count; counter++ ) 
      {
         args[ counter ] = protocol.ReadString( buffer );
      }
      
      // The reward block follows the strings, so its size prefix is only reached after every
      // argument string has been fully read.
      int sizeofBlock = protocol.ReadShort( buffer );
      int startPosition = buffer.Position;
      reward = (FishBowlTemplate) pf.CreatePacket( buffer, null );
      buffer.position ( startPosition + sizeofBlock );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteLong( buffer, id );
      
      protocol.WriteByte( buffer, (byte)rewardType );
      protocol.WriteShort( buffer, args.Length );
      for ( int counter = 0; counter < args.Length; counter++ ) 
      {
         protocol.WriteString( buffer, args[ counter ] );
      }
      
      // args and reward must both be non-null when writing, because args.Length and the reward's
      // methods are used directly.
      protocol.WriteShort( buffer, 0 );
      reward.SetPacketId( pf.GetPacketId( reward ) );
      reward.WriteNestedPacketBody( protocol, buffer, pf );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
