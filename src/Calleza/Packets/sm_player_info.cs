/*
 * Carries a player's account snapshot: a size-framed nested EatMePlayerStatsPD first, then
 * fourteen flat values covering ids, currencies, referral and clan data, and a hat id. Because the
 * stats frame comes first, every later field depends on the reader jumping to that frame's
 * declared end.
 */
using System;

namespace Calleza.Packets
{
	public class SM_PLAYER_INFO : MSPacket
	{
		#region members

		public EatMePlayerStatsPD playerStats;
		public Boolean displayAds;
		public Int64 playerId;
		public Int64 chips;
		public Boolean receivedFbConnectBonus;
		public Int32 premiumCurrency;
		public String playerName;
		public Int32 referralRewardCnt;
		public Boolean testPlayer;
		public Boolean receivedReferralReward;
		public Int32 totalOpenedFishbowls;
		public Int64 clanId;
		public String clanName;
		public Boolean isClanLeader;
		public Int16 hatId;
		
		#endregion
		//--------------------------------------------------------------------------
		#region public

		public SM_PLAYER_INFO()
		{
		}

		#endregion
		//--------------------------------------------------------------------------
		#region protected

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			int payloadSize = protocol.ReadShort(buffer);
			int position = buffer.Position;
			// playerStats must be non-null when writing; on reading, a factory result of another
			// type makes this cast throw before any flat field is read.
			playerStats = (EatMePlayerStatsPD)pf.CreatePacket(buffer, null);
			buffer.position(position + payloadSize);
			displayAds = protocol.ReadBool(buffer);
			playerId = protocol.ReadLong(buffer);
			chips = protocol.ReadLong(buffer);
			receivedFbConnectBonus = protocol.ReadBool(buffer);
			premiumCurrency = protocol.ReadInt(buffer);
			// playerName and clanName are the only strings among the flat fields, and they sit at
			// fixed positions between ints and bools on both sides.
			playerName = protocol.ReadString(buffer);
			referralRewardCnt = protocol.ReadInt(buffer);
			testPlayer = protocol.ReadBool(buffer);
			receivedReferralReward = protocol.ReadBool(buffer);
			totalOpenedFishbowls = protocol.ReadInt(buffer);
			clanId = protocol.ReadLong(buffer);
			clanName = protocol.ReadString(buffer);
			isClanLeader = protocol.ReadBool(buffer);
			// hatId is the last value before the base data, read as a short to match WriteShort in
			// the writer.
			hatId = protocol.ReadShort(buffer);
			base.ReadPacketData (protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			// This placeholder short fills the slot that the reader takes as the stats frame size
			// before it builds the nested packet.
			protocol.WriteShort(buffer, 0);
			playerStats.SetPacketId(pf.GetPacketId(playerStats));
			playerStats.WriteNestedPacketBody(protocol, buffer, pf);
			protocol.WriteBool(buffer, displayAds);
			protocol.WriteLong(buffer, playerId);
			protocol.WriteLong(buffer, chips);
			protocol.WriteBool(buffer, receivedFbConnectBonus);
			protocol.WriteInt(buffer, premiumCurrency);
			protocol.WriteString(buffer, playerName);
			protocol.WriteInt(buffer, referralRewardCnt);
			protocol.WriteBool(buffer, testPlayer);
			protocol.WriteBool(buffer, receivedReferralReward);
			protocol.WriteInt(buffer, totalOpenedFishbowls);
			protocol.WriteLong(buffer, clanId);
			protocol.WriteString(buffer, clanName);
			protocol.WriteBool(buffer, isClanLeader);
			protocol.WriteShort(buffer, hatId);
			base.WritePacketData (protocol, buffer, pf);
		}

		#endregion
	}
}
