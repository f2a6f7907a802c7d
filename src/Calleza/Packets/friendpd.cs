/*
 * A per-friend record extending FriendDataBasePD: activity, seconds until a game ends, a gift
 * timestamp, a PWF state with its host id, trophies and karma. Fields are written in the order
 * they are read, and both sides finish with the base class fields.
 */
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

namespace Calleza.Packets{
using Enums;
public class FriendPD : FriendDataBasePD
{
   public FriendActivity activity;
   /// <summary>
   /// Because this is a short, the encoding caps the seconds left at 32767.
   /// </summary>
   public short gameEndSecLeft;
   public int mayGiveGiftTimestampSec;
   public PWF_STATE pwfState;
   public long pwfHostId;
	public int trophies;
	public int karma;
   
   public FriendPD ()
   {
   }
   
   override protected void ReadPacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      // Enums are read through ReadEnum but written as a single byte cast, so the two sides stay
      // in step only while every FriendActivity and PWF_STATE value fits in a byte.
      activity = (FriendActivity) protocol.ReadEnum( buffer, typeof( FriendActivity ) ) ;
      
      gameEndSecLeft = protocol.ReadShort( buffer );
      
      mayGiveGiftTimestampSec = protocol.ReadInt( buffer );
      
      pwfState = (PWF_STATE) protocol.ReadEnum( buffer, typeof( PWF_STATE ) ) ;
      
      pwfHostId = protocol.ReadLong( buffer );
		
		trophies = protocol.ReadInt( buffer );
		
		karma = protocol.ReadInt( buffer );

		base.ReadPacketData( protocol, buffer, pf );		
   }
   
   override protected void WritePacketData( IProtocol protocol, ByteBuffer buffer, IPacketFactory pf )
   {
      protocol.WriteByte( buffer, (byte) activity );
      
      protocol.WriteShort( buffer, gameEndSecLeft );
      
      protocol.WriteInt( buffer, mayGiveGiftTimestampSec );
      
      protocol.WriteByte( buffer, (byte) pwfState );
      
      protocol.WriteLong( buffer, pwfHostId );
      
      protocol.WriteInt( buffer, trophies );
      
      protocol.WriteInt( buffer, karma );

		base.WritePacketData( protocol, buffer, pf );
   }
}
}
