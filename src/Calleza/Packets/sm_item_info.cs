/*
 * Describes an item with three shorts, templateId, amount and rankPoints, written and read in that
 * order before the MSPacket fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class SM_ITEM_INFO : MSPacket
{   
   /// <summary>
   /// All three fields are shorts, so each is limited to -32768 to 32767; an amount outside that
   /// range cannot be carried by this packet.
   /// </summary>
   public short templateId;
   public short amount;
   public short rankPoints;
   
   public SM_ITEM_INFO ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      templateId = protocol.ReadShort( buffer );
      
      amount = protocol.ReadShort( buffer );
      
      rankPoints = protocol.ReadShort( buffer );
      
      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteShort( buffer, templateId );
      
      protocol.WriteShort( buffer, amount );
      
      protocol.WriteShort( buffer, rankPoints );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
