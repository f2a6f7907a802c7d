/*
 * Carries a single int count ahead of the MSPacket fields; read and write both handle it in that
 * first position.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class CM_TAPJOY_GIVEAWAY : MSPacket
{
   /// <summary>
   /// This is a signed int, so the encoding allows negative values, and nothing in this class
   /// limits its range.
   /// </summary>
   public int count;
   
   public CM_TAPJOY_GIVEAWAY ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      count = protocol.ReadInt( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteInt( buffer, count );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
