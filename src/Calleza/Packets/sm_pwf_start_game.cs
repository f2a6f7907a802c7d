/*
 * Reply for a PWF start: a long playerId followed by a tableFwUUID string, then the MSPacket
 * fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* PWF Start Game */
public class SM_PWF_START_GAME : MSPacket
{
   public long playerId;
   /// <summary>
   /// This is held as a string and sent with WriteString, so this class does not check the
   /// identifier's format.
   /// </summary>
   public string tableFwUUID;
   
   public SM_PWF_START_GAME ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      playerId = protocol.ReadLong( buffer );
      
      tableFwUUID = protocol.ReadString( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteLong( buffer, playerId );
      
      protocol.WriteString( buffer, tableFwUUID );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
