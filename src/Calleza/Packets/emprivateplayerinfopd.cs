/*
 * Subclass of PrivatePlayerInfoBasePD that adds no fields: reading and writing are delegated
 * entirely to the base, so its encoding is the same as the base class's.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class EMPrivatePlayerInfoPD : PrivatePlayerInfoBasePD
{
   public EMPrivatePlayerInfoPD ()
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
