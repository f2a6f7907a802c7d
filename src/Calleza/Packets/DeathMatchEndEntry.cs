/*
 * Carries one player's end-of-match death match results. ReadPacketData fills the public fields
 * from the buffer, and WritePacketData emits them in the same order; both then hand off to the
 * base packet. Through IPotentialFriendData it also offers the owner as a possible friend. Name
 * and evolution are looked up in GameService by ownerId on every access, with a guest label or
 * zero as the fallback when no joined-world data is held.
 */
using Calleza.Enums;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Util;
using EatMe.FriendList;

namespace Calleza.Packets
{
	public class DeathMatchEndEntry : MSPacket, IPotentialFriendData {
		/// <summary>
		/// Formatted with ownerId, so an owner of 42 with no player data shows as "[Guest]42".
		/// </summary>
		private const string DEFAULT_NAME_FORMAT = "[Guest]{0}";

		public long ownerId;
		public short points;
		public sbyte fishId;
		public sbyte fishSkinId;
		public sbyte fishLvl;
		public short deaths;
		public int foodCount;
		public sbyte killStreak;
		public short trophiesGain;
		public int trophies;
		public bool isBot;
		public float expBarPer;
		public sbyte hightestEvolution;
		public sbyte mostEatenFish;
		public sbyte nemesisFish;
		public Rarity fishRarity;
		public sbyte fishRank;

		public long Id { get { return ownerId; } }
		public string DisplayName { get { return playerData != null ? playerData.name : string.Format(DEFAULT_NAME_FORMAT, ownerId); } }
		public FriendActivity Activity { get { return FriendActivity.NONE; } }
		public sbyte Evolution { get { return playerData != null ? playerData.EvoId : (sbyte)0; } }
		/// <summary>
		/// This lookup is not cached, so each read of DisplayName or Evolution repeats it and
		/// reflects whatever GameService holds at that moment.
		/// </summary>
		private SM_PLAYER_JOINED_WORLD playerData {  get { return Singleton<GameService>.Instance.GetPlayerData(ownerId); } }

		protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			// The read order here and the write order below form the wire layout. Adding, removing
			// or reordering a field on one side only shifts every later value.
			ownerId = protocol.ReadLong(buffer);
			points = protocol.ReadShort(buffer);
			fishId = protocol.ReadSByte(buffer);
			fishSkinId = protocol.ReadSByte(buffer);
			fishLvl = protocol.ReadSByte(buffer);
			deaths = protocol.ReadShort(buffer);
			foodCount = protocol.ReadInt(buffer);
			killStreak = protocol.ReadSByte(buffer);
			trophiesGain = protocol.ReadShort(buffer);
			trophies = protocol.ReadInt(buffer);
			isBot = protocol.ReadBool(buffer);
			expBarPer = protocol.ReadFloat(buffer);
			hightestEvolution = protocol.ReadSByte(buffer);
			mostEatenFish = protocol.ReadSByte(buffer);
			nemesisFish = protocol.ReadSByte(buffer);
			fishRarity = (Rarity)protocol.ReadEnum(buffer, typeof(Rarity));
			fishRank = protocol.ReadSByte(buffer);
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
		{
			protocol.WriteLong(buffer, ownerId);
			protocol.WriteShort(buffer, points);
			protocol.WriteSByte(buffer, fishId);
			protocol.WriteSByte(buffer, fishSkinId);
			protocol.WriteSByte(buffer, fishLvl);
			protocol.WriteShort(buffer, deaths);
			protocol.WriteInt(buffer, foodCount);
			protocol.WriteSByte(buffer, killStreak);
			protocol.WriteShort(buffer, trophiesGain);
			protocol.WriteInt(buffer, trophies);
			protocol.WriteBool(buffer, isBot);
			protocol.WriteFloat(buffer, expBarPer);
			protocol.WriteSByte(buffer, hightestEvolution);
			protocol.WriteSByte(buffer, mostEatenFish);
			protocol.WriteSByte(buffer, nemesisFish);
			protocol.WriteByte(buffer, (byte)fishRarity);
			protocol.WriteSByte(buffer, fishRank);
			base.WritePacketData(protocol, buffer, pf);
		}
	}
}
