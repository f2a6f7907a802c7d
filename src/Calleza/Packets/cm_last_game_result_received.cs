/*
 * An acknowledgement packet with no payload of its own; reading and writing defer entirely to
 * MSPacket, so the packet's type alone carries its meaning.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* Acknowledge last game ended packets received */
public class CM_LAST_GAME_RESULT_RECEIVED : MSPacket
{   
   public CM_LAST_GAME_RESULT_RECEIVED ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      base.WritePacketData( protocol, buffer, pf );
   }
}
}
