using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/// <summary>
/// A notification packet with no fields; both overrides pass straight through to MSPacket, so
/// sending it conveys only its packet type.
/// </summary>
public class CM_WATCHED_VIDEO : MSPacket
{   
   public CM_WATCHED_VIDEO ()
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
