/*
 * Sends an end-of-game summary as nine ints: frame number, score, game length in seconds, best
 * leaderboard position, eaten fish count, best score ever, games played, coins collected and
 * resume cost. The base data follows them.
 */
using UnityEngine;
using BranoVex.Network.Packets;
using BranoVex.Network.Buffer;
using BranoVex.Network;

namespace Calleza.Packets
{
	public class SM_GAME_OVER : TSPacket
	{
		public int frameNumber;
		
		public int score;
		
		public int gameLengthInSec;
		
		public int highestLeaderBoardPosition;
		
		public int eatenFishCnt;
		
		public int bestScoreEver;
		
		public int gamesPlayed;
		
		public int coinsCollected;
		
		public int resumeCostCoins;
	
		public SM_GAME_OVER ()
		{
		}

		/// <summary>
		/// All nine fields share one type, so the reader cannot notice a reordering. Any change
		/// here must be made in WritePacketData too, or values land in the wrong fields.
		/// </summary>
		protected override void ReadPacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			frameNumber = protocol.ReadInt(buffer);
			score = protocol.ReadInt(buffer);
			gameLengthInSec = protocol.ReadInt(buffer);
			highestLeaderBoardPosition = protocol.ReadInt(buffer);
			eatenFishCnt = protocol.ReadInt(buffer);
			bestScoreEver = protocol.ReadInt(buffer);
			gamesPlayed = protocol.ReadInt(buffer);
			coinsCollected = protocol.ReadInt(buffer);
			resumeCostCoins = protocol.ReadInt(buffer);
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData (IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteInt(buffer,frameNumber);
			protocol.WriteInt(buffer,score);
			protocol.WriteInt(buffer,gameLengthInSec);
			protocol.WriteInt(buffer,highestLeaderBoardPosition);
			protocol.WriteInt(buffer,eatenFishCnt);
			protocol.WriteInt(buffer,bestScoreEver);
			protocol.WriteInt(buffer,gamesPlayed);
			protocol.WriteInt(buffer,coinsCollected);
			protocol.WriteInt(buffer,resumeCostCoins);
			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
