/*
 * Returns a leaderboard. The groupId, rankingId, periodId and type keys are laid out exactly as in
 * CM_REQUEST_LEADERBOARD, followed by refreshTime and resetTime. Next comes a short count of
 * length-framed LeaderboardEntry packets. The current player's position and points come last, so
 * the reader must step past every entry before reaching them.
 */
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Network;
using Calleza.Enums;

namespace Calleza.Packets
{
    public class SM_LEADERBOARD : Packet
    {
    	public sbyte groupId;
    	public sbyte rankingId;
    	public int periodId;
    	public LeaderboardType type;
    	public long refreshTime;
    	public long resetTime;
    	public LeaderboardEntry[] topPlayers;
    	// personal
    	public int currentPlayerPosition;
    	public long currentPlayerPoints;
    	
        public SM_LEADERBOARD() : base(){}
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        	this.groupId = protocol.ReadSByte(buffer);
			this.rankingId = protocol.ReadSByte(buffer);
			this.periodId = protocol.ReadInt(buffer);
			this.type = (LeaderboardType) protocol.ReadEnum(buffer, typeof(LeaderboardType));
			this.refreshTime = protocol.ReadLong(buffer);
			this.resetTime = protocol.ReadLong(buffer);
			// The count is a short, so at most 32767 entries fit. With a count of 0 the loop is
			// skipped and currentPlayerPosition follows directly.
			this.topPlayers = new LeaderboardEntry[buffer.getShort()];
       		for(var i=0;i<this.topPlayers.Length; i++)
       		{
       			int length = protocol.ReadShort( buffer );
	    		int currentPos = buffer.Position;
	    		// The cast throws if the factory returns something other than a LeaderboardEntry.
	    		this.topPlayers[i] = ( LeaderboardEntry ) pf.CreatePacket ( buffer, null );
	    		// Seeking to currentPos + length, for example 100 + 30 = 130, lands exactly on the
	    		// next entry's length slot, or on currentPlayerPosition after the last entry.
	    		buffer.position ( currentPos + length );
       		}
       		this.currentPlayerPosition = protocol.ReadInt(buffer);
       		this.currentPlayerPoints = protocol.ReadLong(buffer);
        }
        
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
        	protocol.WriteSByte(buffer, this.groupId);
			protocol.WriteSByte(buffer, this.rankingId);
			protocol.WriteInt(buffer, this.periodId);
			protocol.WriteByte(buffer, (byte)this.type);
			protocol.WriteLong(buffer, this.refreshTime);
			protocol.WriteLong(buffer, this.resetTime);
			// topPlayers must be non-null here; an empty array is allowed and writes a count of 0.
			protocol.WriteShort(buffer, this.topPlayers.Length);
       		for(var i=0;i<this.topPlayers.Length; i++)
       		{
       			// A placeholder length slot ahead of each entry's body, matching the other nested
       			// writers.
       			protocol.WriteShort( buffer, 0 );
	    		// The factory id is set on the entry before its body is written.
	    		this.topPlayers[i].SetPacketId( pf.GetPacketId ( this.topPlayers[i] ) );
	    		this.topPlayers[i].WriteNestedPacketBody( protocol, buffer, pf );
       		}
       		protocol.WriteInt(buffer, this.currentPlayerPosition);
       		protocol.WriteLong(buffer, this.currentPlayerPoints);
        }
    }
}
