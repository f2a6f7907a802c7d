/*
 * Carries an array of PlayerStatusPD entries and no other fields before the MSPacket data. Each
 * entry is encoded as a size-prefixed nested packet produced by the packet factory.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class SM_PLAYERS_STATUS : MSPacket
{
   public PlayerStatusPD[] statuses;
   
   public SM_PLAYERS_STATUS ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      // The element count is read as a short straight from the buffer. Each entry then takes a
      // size short plus its block, and the seek to the block's end keeps the next entry aligned.
      int count = buffer.getShort ();
      statuses = new PlayerStatusPD[ count];
      for ( int counter = 0; counter < count; counter++ ) 
      {
         int sizeofBlock = protocol.ReadShort( buffer );
         int startPosition = buffer.Position;
         statuses[ counter ] = (PlayerStatusPD) pf.CreatePacket( buffer, null );
         buffer.position ( startPosition + sizeofBlock );
      }

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteShort( buffer, statuses.Length );
      for ( int counter = 0; counter < statuses.Length; counter++ ) 
      {
         // For each entry the writer emits a short, sets the entry's factory packet id, then
         // writes its nested body.
         protocol.WriteShort( buffer, 0 );
         statuses[ counter ].SetPacketId( pf.GetPacketId( statuses[ counter ] ) );
         statuses[ counter ].WriteNestedPacketBody( protocol, buffer, pf );
      }

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
