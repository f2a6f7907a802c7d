/*
 * One leaderboard reward bracket: group, ranking type and tier as sbytes, and a position range as
 * two ints. It also holds a nested FishBowlTemplate reward and an awards sbyte. The reward travels
 * as a length-prefixed nested packet that the packet factory decodes.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* Leaderboards Rewards */
public class LeaderboardRewardInfo : MSPacket
{   
   public sbyte groupId;
   public sbyte rankingType;
   public sbyte tier;
   public int posStart;
   public int posEnd;
   public FishBowlTemplate reward;
   public sbyte awards;
   
   public LeaderboardRewardInfo ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      groupId = protocol.ReadSByte( buffer );
      
      rankingType = protocol.ReadSByte( buffer );
      
      tier = protocol.ReadSByte( buffer );
      
      posStart = protocol.ReadInt( buffer );
      
      posEnd = protocol.ReadInt( buffer );
      
      // The short before the nested reward gives its block size, and the start position is saved
      // so reading can resume right after the block.
      int sizeofBlock = protocol.ReadShort( buffer );
      int startPosition = buffer.Position;
      reward = (FishBowlTemplate) pf.CreatePacket( buffer, null );
      // Seeking to startPosition + sizeofBlock makes the next read land past the reward whatever
      // CreatePacket consumed: a block starting at 100 with size 40 means awards is read at 140.
      buffer.position ( startPosition + sizeofBlock );
      
      awards = protocol.ReadSByte( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteSByte( buffer, groupId );
      
      protocol.WriteSByte( buffer, rankingType );
      
      protocol.WriteSByte( buffer, tier );
      
      protocol.WriteInt( buffer, posStart );
      
      protocol.WriteInt( buffer, posEnd );
      
      protocol.WriteShort( buffer, 0 );
      // The reward gets the packet id the factory assigns to its type before its body is written;
      // reward must be non-null here.
      reward.SetPacketId( pf.GetPacketId( reward ) );
      reward.WriteNestedPacketBody( protocol, buffer, pf );
      
      protocol.WriteSByte( buffer, awards );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
