/*
 * Extends the challenge progress update with the full challenge description: icon, entry price,
 * name, lives, per-stage rewards, type and availability. Its own fields are read and written
 * first, then the inherited template id, level, used lives and progress, then the base packet
 * data. Properties built on these turn them into UI values such as localized text, sprites and
 * availability checks. UpdatePacket later refreshes the inherited progress fields from a plain
 * SM_CHALLENGE_UPDATE.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EatMe.GameData;
using BranoVex.Util;
using SmartLocalization;
using UnityEngine;

namespace Calleza.Packets
{
	public class SM_CHALLENGE_INFO : SM_CHALLENGE_UPDATE
	{
		public Calleza.Enums.ChallengeIconType icon;
		public int startPrice;
		public string name;
		public sbyte requiredFishId;
		public sbyte totalLives;
		/// <summary>
		/// Holds one reward record per stage, indexed 0 to totalBattles; the array's length sets
		/// the number of battles.
		/// </summary>
		public ChallengeStageRewards[] rewards;
		public Calleza.Enums.ChallengeType type;
		public sbyte typeParameter;
		public bool enabled;
		public int reqGamesCnt;
		public string iconWebUrl;

		private const string CHALLENGE_NAME_FORMAT_KEY = "Challenge_Name";
		private const string FIRST_PLACE_KEY = "First_Place";
		private const string SECOND_PLACE_KEY = "Second_Place";
		private const string THIRD_PLACE_KEY = "Third_Place";
		/// <summary>
		/// A format string: the challenge icon enum's name goes into {0} to form the key of its
		/// info text.
		/// </summary>
		private const string CHALLENGE_TYPE_INFO_KEY = "{0}_INFO";

		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			icon = (Calleza.Enums.ChallengeIconType)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ChallengeIconType));
			startPrice = protocol.ReadInt(buffer);
			name = protocol.ReadString(buffer);
			requiredFishId = protocol.ReadSByte(buffer);
			totalLives = protocol.ReadSByte(buffer);
			// The reward count comes straight from the buffer, and each entry is then framed by
			// its own length, as in the other nested lists.
			rewards = new ChallengeStageRewards[(int)buffer.getShort()];
			for (int i = 0; i < rewards.Length; i++)
			{
				int packetLength = protocol.ReadShort(buffer);
				int originalPosition = buffer.Position;
				rewards[i] = (ChallengeStageRewards)pf.CreatePacket(buffer, null);
				buffer.position(originalPosition + packetLength);
			}
			type = (Calleza.Enums.ChallengeType)protocol.ReadEnum(buffer, typeof(Calleza.Enums.ChallengeType));
			typeParameter = protocol.ReadSByte(buffer);
			enabled = protocol.ReadBool(buffer);
			reqGamesCnt = protocol.ReadInt(buffer);
			iconWebUrl = protocol.ReadString(buffer);
			// Reading continues in SM_CHALLENGE_UPDATE, so the template id and progress fields
			// follow iconWebUrl in the stream.
			base.ReadPacketData(protocol, buffer, pf);
		}

		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteByte(buffer, (byte)icon);
			protocol.WriteInt(buffer, startPrice);
			protocol.WriteString(buffer, name);
			protocol.WriteSByte(buffer, requiredFishId);
			protocol.WriteSByte(buffer, totalLives);
			protocol.WriteShort(buffer, rewards.Length);
			for (int i = 0; i < rewards.Length; i++)
			{
				protocol.WriteShort(buffer, 0);
				rewards[i].SetPacketId(pf.GetPacketId(rewards[i]));
				rewards[i].WriteNestedPacketBody(protocol, buffer, pf);
			}
			protocol.WriteByte(buffer, (byte)type);
			protocol.WriteSByte(buffer, typeParameter);
			protocol.WriteBool(buffer, enabled);
			protocol.WriteInt(buffer, reqGamesCnt);
			protocol.WriteString(buffer, iconWebUrl);
			base.WritePacketData(protocol, buffer, pf);
		}

		public short TemplateId
		{
			get
			{
				return templateId;
			}
		}

		public int totalBattles
		{
			get
			{
				// Stage 0 also has a reward entry, so 4 entries give 3 battles; an empty array
				// gives -1.
				return rewards.Length - 1;
			}
		}

		public string ChallengeName
		{
			get
			{
				// Inserts the raw name into the localized Challenge_Name template.
				return string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(CHALLENGE_NAME_FORMAT_KEY), name);
			}
		}

		public string ChallengeMission
		{
			get
			{
				return GetChallengeMissionText(icon, totalBattles);
			}
		}

		public string CardChallengeButtonInfoText
		{
			get
			{
				return GetCardChallengeInfoButtonText(icon, totalLives);
			}
		}

		public int ChallengeLevel
		{
			get
			{
				return lvl;
			}
		}

		public int ChallengeCostJoin
		{
			get
			{
				return startPrice;
			}
		}

		public int ChallengeCoinsPrize
		{
			get
			{
				// The prize shown is that of the last stage, rewards[totalBattles]; with no
				// rewards the index is -1 and the lookup throws.
				return GetCoinsReward(totalBattles);
			}
		}

		public int ChallengeCardsPrize
		{
			get
			{
				return GetCardsReward(totalBattles);
			}
		}

		public int RequiredFishId
		{
			get
			{
				return requiredFishId;
			}
		}

		public int CurrentLives
		{
			get
			{
				return usedLives;
			}
		}

		public int TotalLives
		{
			get
			{
				return totalLives;
			}
		}

		public int FinishedBattles
		{
			get
			{
				return progress;
			}
		}

		public int PlayGames
		{
			get
			{
				return reqGamesCnt;
			}
		}

		public bool Active
		{
			get
			{
				return enabled;
			}
		}

		public bool Joined
		{
			get
			{
				// A negative progress value marks a challenge the player has not joined; 0 or more
				// means joined.
				return FinishedBattles >= 0;
			}
		}

		public bool Available
		{
			get
			{
				// An enabled challenge is always available; otherwise a joined one stays available
				// while lives and stages remain. Example: with enabled false, progress 1 of 3 and
				// usedLives 2 of 3 the result is true, but with usedLives 3 it is false.
				return Active || (Joined && CurrentLives < TotalLives && FinishedBattles < totalBattles);
			}
		}

		public UnityEngine.Sprite ChallengeEmblemSprite
		{
			get
			{
				return Singleton<ResourcesService>.Instance.GetChallengeEmblem(icon);
			}
		}

		public UnityEngine.Sprite ChallengeIconSprite
		{
			get
			{
				return Singleton<ChallengeService>.Instance.GetChallengeIcon(templateId, icon);
			}
		}

		public bool IsLastChallenge
		{
			get
			{
				return TemplateId == Singleton<ChallengeService>.Instance.GetLastChallengeTemplateId();
			}
		}

		public bool HasEnoughShells
		{
			get
			{
				return Singleton<PlayerGameDataService>.Instance.EnoughPremiumCurrency(ChallengeCostJoin);
			}
		}

		/// <summary>
		/// Chooses the format arguments by icon, and the localized text keyed by the icon's enum
		/// name must expect them in this order. Eat-fishes gets typeParameter then the battle
		/// count; kill-streak, deep-sea and random get a place name then the battle count; all
		/// others get only the count.
		/// </summary>
		private string GetChallengeMissionText(Calleza.Enums.ChallengeIconType challengeType, int totalBattles)
		{
			if (challengeType == Calleza.Enums.ChallengeIconType.EAT_FISHES_CHALLENGE_ICON)
			{
				return string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(challengeType.ToString()), typeParameter, totalBattles);
			}
			if (challengeType == Calleza.Enums.ChallengeIconType.KILL_STREAK_CHALLENGE_ICON || challengeType == Calleza.Enums.ChallengeIconType.DEEP_SEA_CHALLENGE_ICON || challengeType == Calleza.Enums.ChallengeIconType.RANDOM_CHALLENGE_ICON)
			{
				return string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(challengeType.ToString()), LeaderboardPositionName(typeParameter), totalBattles);
			}
			return string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(challengeType.ToString()), totalBattles);
		}

		/// <summary>
		/// Turns 1, 2 or 3 into the localized first, second or third place text; any other value
		/// yields an empty string.
		/// </summary>
		private string LeaderboardPositionName(sbyte position)
		{
			string text = string.Empty;
			switch (position)
			{
			case 1:
				text = SmartLocalization.LanguageManager.Instance.GetTextValue(FIRST_PLACE_KEY);
				break;
			case 2:
				text = SmartLocalization.LanguageManager.Instance.GetTextValue(SECOND_PLACE_KEY);
				break;
			case 3:
				text = SmartLocalization.LanguageManager.Instance.GetTextValue(THIRD_PLACE_KEY);
				break;
			}
			return text;
		}

		/// <summary>
		/// The argument order differs per icon and must match each localized info text. Deep-sea
		/// and puffed-up take the place name then lives, kill-streak takes only lives, eat-fishes
		/// takes lives then typeParameter, and all others take lives then the place name.
		/// </summary>
		private string GetCardChallengeInfoButtonText(Calleza.Enums.ChallengeIconType challengeType, sbyte lives)
		{
			if (challengeType == Calleza.Enums.ChallengeIconType.DEEP_SEA_CHALLENGE_ICON)
			{
				return string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(GetChallengeTypeFormat(challengeType)), LeaderboardPositionName(typeParameter), lives);
			}
			if (challengeType == Calleza.Enums.ChallengeIconType.PUFFED_UP_CHALLENGE_ICON)
			{
				return string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(GetChallengeTypeFormat(challengeType)), LeaderboardPositionName(typeParameter), lives);
			}
			if (challengeType == Calleza.Enums.ChallengeIconType.KILL_STREAK_CHALLENGE_ICON)
			{
				return string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(GetChallengeTypeFormat(challengeType)), lives);
			}
			if (challengeType == Calleza.Enums.ChallengeIconType.EAT_FISHES_CHALLENGE_ICON)
			{
				return string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(GetChallengeTypeFormat(challengeType)), lives, typeParameter);
			}
			return string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue(GetChallengeTypeFormat(challengeType)), lives, LeaderboardPositionName(typeParameter));
		}

		private string GetChallengeTypeFormat(Calleza.Enums.ChallengeIconType challengeIconType)
		{
			// For example, KILL_STREAK_CHALLENGE_ICON becomes the key
			// KILL_STREAK_CHALLENGE_ICON_INFO, because string.Format writes the enum's name.
			return string.Format(CHALLENGE_TYPE_INFO_KEY, challengeIconType);
		}

		public int GetCoinsReward(int stage)
		{
			// Adds up the min amount of every GOLD reward in the given stage, so two gold entries
			// with min 50 and 100 give 150. stage must be a valid index into rewards.
			return ((IEnumerable<FishBowlReward>)rewards[stage].rewards).Where((FishBowlReward t) => t.type == Calleza.Enums.FishBowlRewardType.GOLD).Sum((FishBowlReward t) => t.min);
		}

		public int GetCardsReward(int stage)
		{
			// The same sum as GetCoinsReward, but over the rewards whose type passes IsCardReward.
			return ((IEnumerable<FishBowlReward>)rewards[stage].rewards).Where((FishBowlReward t) => t.type.IsCardReward()).Sum((FishBowlReward t) => t.min);
		}

		public IEnumerable<Calleza.Enums.FishBowlRewardType> GetFishCardsReward(int stage)
		{
			// Returns each qualifying reward type once rather than amounts, so two entries of the
			// same card type give a single result.
			return (from t in rewards[stage].rewards
				select t.type into t
				where t.IsCardFanReward()
				select t).Distinct();
		}

		public int GetCurrentStage()
		{
			return FinishedBattles;
		}

		public int GetNextStage()
		{
			// Returns one past FinishedBattles, so a player who has not joined, with progress -1,
			// gets 0.
			return FinishedBattles + 1;
		}

		public int GetTotalStages()
		{
			return totalBattles;
		}

		public bool IsRandomChallenge()
		{
			// True whenever requiredFishId is 0 or more.
			return RequiredFishId >= 0;
		}

		public void UpdatePacket(SM_CHALLENGE_UPDATE packet)
		{
			// Copies only the progress fields. templateId is kept and not compared with the
			// incoming packet's id, so callers must pass the update for this template.
			lvl = packet.lvl;
			usedLives = packet.usedLives;
			progress = packet.progress;
		}
	}
}
