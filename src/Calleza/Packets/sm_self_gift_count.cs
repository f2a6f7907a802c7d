/*
 * Carries one sbyte count ahead of the MSPacket fields, read and written in that first position.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
/* Remaining Gifts count */
public class SM_SELF_GIFT_COUNT : MSPacket
{   
   /// <summary>
   /// As an sbyte the value runs from -128 to 127, so larger counts cannot be sent in this field.
   /// </summary>
   public sbyte count;
   
   public SM_SELF_GIFT_COUNT ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      count = protocol.ReadSByte( buffer );

      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteSByte( buffer, count );

      base.WritePacketData( protocol, buffer, pf );
   }
}
}
