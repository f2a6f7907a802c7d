/*
 * Carries a player's score, trophy and per-tier win counters, on top of what PlayerStatsBasePD
 * handles. ReadPacketData and WritePacketData walk the same eleven fields in the same order: ten
 * ints, then one sbyte. Only after that do they hand the buffer to the base class, so this class's
 * fields sit ahead of the base fields in the encoded form.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
public class EatMePlayerStatsPD : PlayerStatsBasePD
{
   public int lastGameScore;
   public int bestScore;
   public int trophies;
   public int bestTrophies;
   public int topOneCnt;
   public int tierOneWins;
   public int tierTwoWins;
   public int tierThreeWins;
   public int tierFourWins;
   public int tierFiveWins;
   /// <summary>
   /// awards is the only field narrower than an int, so it goes through the SByte calls and can
   /// only hold -128 to 127.
   /// </summary>
   public sbyte awards;
   
   public EatMePlayerStatsPD ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      lastGameScore = protocol.ReadInt( buffer );
      
      bestScore = protocol.ReadInt( buffer );
      
      trophies = protocol.ReadInt( buffer );
      
      bestTrophies = protocol.ReadInt( buffer );
      
      topOneCnt = protocol.ReadInt( buffer );
      
      tierOneWins = protocol.ReadInt( buffer );
      
      tierTwoWins = protocol.ReadInt( buffer );
      
      tierThreeWins = protocol.ReadInt( buffer );
      
      tierFourWins = protocol.ReadInt( buffer );
      
      tierFiveWins = protocol.ReadInt( buffer );
      
      awards = protocol.ReadSByte( buffer );
      
      // The base fields follow this class's fields in the stream, so moving this call would shift
      // every offset read above.
      base.ReadPacketData( protocol, buffer, pf );
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteInt( buffer, lastGameScore );
      
      protocol.WriteInt( buffer, bestScore );
      
      protocol.WriteInt( buffer, trophies );
      
      protocol.WriteInt( buffer, bestTrophies );
      
      protocol.WriteInt( buffer, topOneCnt );
      
      protocol.WriteInt( buffer, tierOneWins );
      
      protocol.WriteInt( buffer, tierTwoWins );
      
      protocol.WriteInt( buffer, tierThreeWins );
      
      protocol.WriteInt( buffer, tierFourWins );
      
      protocol.WriteInt( buffer, tierFiveWins );
      
      protocol.WriteSByte( buffer, awards );
      
      // Mirrors the read order exactly; reordering or adding a write without the same change in
      // ReadPacketData misaligns every later field.
      base.WritePacketData( protocol, buffer, pf );
   }
}
}
