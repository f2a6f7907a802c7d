/*
 * Carries one string, name, in the protocol's string encoding ahead of the MSPacket fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* Update player name */
public class CM_SET_PLAYER_NAME : MSPacket
{
   public string name;
   
   public CM_SET_PLAYER_NAME ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      // The string comes first in the body, so the base class only reads after the protocol has
      // consumed the string's full encoded length.
      name = protocol.ReadString( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteString( buffer, name );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
