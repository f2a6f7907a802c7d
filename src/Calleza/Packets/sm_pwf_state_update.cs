/*
 * Reports a PWF state change: the player's long id, a PWF_STATE value, and a second long,
 * friendId, in that order.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
using Enums;
/* PWF State Update */
public class SM_PWF_STATE_UPDATE : MSPacket
{   
   public long playerId;
   public PWF_STATE state;
   public long friendId;
   
   public SM_PWF_STATE_UPDATE ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      playerId = protocol.ReadLong( buffer );
      
      // The state is decoded with ReadEnum but encoded as one byte, so PWF_STATE values must fit
      // in a byte. playerId and friendId are both longs, so only the order of the reads and writes
      // tells them apart.
      state = (PWF_STATE)protocol.ReadEnum( buffer, typeof( PWF_STATE ) );
      
      friendId = protocol.ReadLong( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteLong( buffer, playerId );
      
      protocol.WriteByte( buffer, (byte) state );
      
      protocol.WriteLong( buffer, friendId );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
