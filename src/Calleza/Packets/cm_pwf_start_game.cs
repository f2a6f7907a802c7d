/*
 * Counterpart of SM_PWF_START_GAME with no fields at all; its body is exactly what MSPacket reads
 * and writes.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* PWF Start Game */
public class CM_PWF_START_GAME : MSPacket
{   
   public CM_PWF_START_GAME ()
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
