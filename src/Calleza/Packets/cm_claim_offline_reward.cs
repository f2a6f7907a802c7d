/*
 * Request carrying a single long id, written before MSPacket's own fields and read back in that
 * same position.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* Claim Offline Reward */
public class CM_CLAIM_OFFLINE_REWARD : MSPacket
{
   /// <summary>
   /// Same name and long type as the id field of SM_OFFLINE_REWARD, which also reads and writes it
   /// first.
   /// </summary>
   public long id;
   
   public CM_CLAIM_OFFLINE_REWARD ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      id = protocol.ReadLong( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteLong( buffer, id );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
