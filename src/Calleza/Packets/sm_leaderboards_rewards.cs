/*
 * Delivers a list of LeaderboardRewardInfo brackets, each framed as a size-prefixed nested packet
 * that the factory decodes. Each bracket in turn nests a FishBowlTemplate block, so the stream
 * holds two levels of size-framed packets.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class SM_LEADERBOARDS_REWARDS : MSPacket
{
   public LeaderboardRewardInfo[] rewards;
   
   public SM_LEADERBOARDS_REWARDS ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      int count = buffer.getShort ();
      rewards = new LeaderboardRewardInfo[ count];
      for ( int counter = 0; counter < count; counter++ ) 
      {
         // After each bracket the position is reset to the end of its block, so the loop steps
         // cleanly from block to block even if a bracket's own read stops short.
         int sizeofBlock = protocol.ReadShort( buffer );
         int startPosition = buffer.Position;
         rewards[ counter ] = (LeaderboardRewardInfo) pf.CreatePacket( buffer, null );
         buffer.position ( startPosition + sizeofBlock );
      }

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteShort( buffer, rewards.Length );
      for ( int counter = 0; counter < rewards.Length; counter++ ) 
      {
         // Each bracket gets its factory-assigned packet id before its nested body is written, so
         // every element must be non-null.
         protocol.WriteShort( buffer, 0 );
         rewards[ counter ].SetPacketId( pf.GetPacketId( rewards[ counter ] ) );
         rewards[ counter ].WriteNestedPacketBody( protocol, buffer, pf );
      }

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
