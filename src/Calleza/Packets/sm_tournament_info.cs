/*
 * Tournament status: a registration flag, the season end timestamp as a long, an awards sbyte and
 * a matching-server failure flag. It ends with registration start and end hours as sbytes. Read
 * and write handle these six fields in the same order before the MSPacket data.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{

/* Tournament Packets */

public class SM_TOURNAMENT_INFO : MSPacket
{   
   public bool registered;
   /// <summary>
   /// This class does not fix the timestamp's unit; the value passes through as a raw long.
   /// </summary>
   public long tournamentSeasonEndTimestamp;
   public sbyte awards;
   public bool matchingServerFailure;
   /// <summary>
   /// Both hours are sbytes and nothing here checks their range, so values outside 0 to 23 pass
   /// through unchanged.
   /// </summary>
   public sbyte regStartHourUtc;
   public sbyte regEndHourUtc;
   
   public SM_TOURNAMENT_INFO ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      registered = protocol.ReadBool( buffer );
      
      tournamentSeasonEndTimestamp = protocol.ReadLong( buffer );
      
      awards = protocol.ReadSByte( buffer );
      
      matchingServerFailure = protocol.ReadBool( buffer );
      
      regStartHourUtc = protocol.ReadSByte( buffer );
      
      regEndHourUtc = protocol.ReadSByte( buffer );
      
      base.ReadPacketData( protocol, buffer, pf );
   }

   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteBool( buffer, registered );
      
      protocol.WriteLong( buffer, tournamentSeasonEndTimestamp );
      
      protocol.WriteSByte( buffer, awards );
      
      protocol.WriteBool( buffer, matchingServerFailure );
      
      protocol.WriteSByte( buffer, regStartHourUtc );
      
      protocol.WriteSByte( buffer, regEndHourUtc );
      
      base.WritePacketData( protocol, buffer, pf );
   }
}
}
