/*
 * A request packet with no fields of its own: both overrides only delegate to MSPacket, so its
 * body is exactly what the base class reads and writes.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* Claim Item as Gift Reward */
public class CM_CLAIM_GIFT_ITEM : MSPacket
{   
   public CM_CLAIM_GIFT_ITEM ()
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
