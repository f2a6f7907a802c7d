
/*
 * Transfers a flat block of 39 settings values (booleans, floats and ints) with no counts, tags or
 * nesting. The reader takes each value in exactly the order the writer emits it, so the two method
 * bodies mirror each other line for line. The base packet data follows the last boolean. Adding,
 * removing or reordering a field means changing both methods at the same position.
 */
namespace Calleza.Packets
{
	public class SM_GAME_SETTINGS : MSPacket
	{
		/// <summary>
		/// Fields are declared in wire order, and the read and write methods list them in this same
		/// sequence.
		/// </summary>
		public bool DefaultAlwaysMove;
		public bool DefaultShowButtons;
		public bool DefaultControlsJoystick;
		public float DefaultMusicVol;
		public float DefaultSoundVol;
		public int ShowAddEventIntervalSec;
		public int PoorConnectionMs;
		public int MinScoreToShowBanner;
		public bool RespawnByVideoAds;
		public bool ContinueUseNoButton;
		public int FBConnectBonus;
		public float OpenFishBowlPerMinuteCost;
		public int SpeedUpFishBowlByVideoMinutes;
		public int FreeFishBowlOpenMinutes;
		public int referralLimit;
		public int continueCountdownSec;
		public int fbFriendsLimit;
		public int fbFriendInviteChipReward;
		public int coinsForWatchingVideo;
		public int shellsForWatchingVideo;
		public bool DefaultControlsFixedJoystick;
		public int fbFriendInvitePremiumReward;
		public int referralsChipLimitReward;
		public int referralsPremiumLimitReward;
		public bool pooTutorialOn;
		public float ClaimFishPerMinuteCost;
		public int noFriendsPopupChance;
		public int friendsPopupChance;
		public int maxTournamentTickets;
		public int tournamentJoinDisabledMinutes;
		public int watchingVideoDailyLimit;
		public bool christmaxTimeOn;
		public int giftInboxSize;
		public bool androidAdsEnabled;
		public bool iosAdsEnabled;
		public int videoAdFrequency;
		public int minGamesBeforeShowingAds;
		public int chanceToShowAd;
		public bool shopShowPercentSign;

		public SM_GAME_SETTINGS()
		{
		}

		/// <summary>
		/// Each value is read by position, so one wrong type here, say ReadInt where the writer
		/// used WriteFloat, shifts every later field and not just the mistyped one.
		/// </summary>
		protected override void ReadPacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			DefaultAlwaysMove = protocol.ReadBool(buffer);
			DefaultShowButtons = protocol.ReadBool(buffer);
			DefaultControlsJoystick = protocol.ReadBool(buffer);
			// The two volume values and the two per-minute costs further down are the only floats,
			// four in total; everything else is a bool or an int.
			DefaultMusicVol = protocol.ReadFloat(buffer);
			DefaultSoundVol = protocol.ReadFloat(buffer);
			ShowAddEventIntervalSec = protocol.ReadInt(buffer);
			PoorConnectionMs = protocol.ReadInt(buffer);
			MinScoreToShowBanner = protocol.ReadInt(buffer);
			RespawnByVideoAds = protocol.ReadBool(buffer);
			ContinueUseNoButton = protocol.ReadBool(buffer);
			FBConnectBonus = protocol.ReadInt(buffer);
			OpenFishBowlPerMinuteCost = protocol.ReadFloat(buffer);
			SpeedUpFishBowlByVideoMinutes = protocol.ReadInt(buffer);
			FreeFishBowlOpenMinutes = protocol.ReadInt(buffer);
			referralLimit = protocol.ReadInt(buffer);
			continueCountdownSec = protocol.ReadInt(buffer);
			fbFriendsLimit = protocol.ReadInt(buffer);
			fbFriendInviteChipReward = protocol.ReadInt(buffer);
			coinsForWatchingVideo = protocol.ReadInt(buffer);
			shellsForWatchingVideo = protocol.ReadInt(buffer);
			// DefaultControlsFixedJoystick is read here, between the video rewards and the premium
			// reward, not with the other control defaults at the top; the writer's order fixes its
			// slot.
			DefaultControlsFixedJoystick = protocol.ReadBool(buffer);
			fbFriendInvitePremiumReward = protocol.ReadInt(buffer);
			referralsChipLimitReward = protocol.ReadInt(buffer);
			referralsPremiumLimitReward = protocol.ReadInt(buffer);
			pooTutorialOn = protocol.ReadBool(buffer);
			ClaimFishPerMinuteCost = protocol.ReadFloat(buffer);
			noFriendsPopupChance = protocol.ReadInt(buffer);
			friendsPopupChance = protocol.ReadInt(buffer);
			maxTournamentTickets = protocol.ReadInt(buffer);
			tournamentJoinDisabledMinutes = protocol.ReadInt(buffer);
			watchingVideoDailyLimit = protocol.ReadInt(buffer);
			christmaxTimeOn = protocol.ReadBool(buffer);
			giftInboxSize = protocol.ReadInt(buffer);
			androidAdsEnabled = protocol.ReadBool(buffer);
			iosAdsEnabled = protocol.ReadBool(buffer);
			videoAdFrequency = protocol.ReadInt(buffer);
			minGamesBeforeShowingAds = protocol.ReadInt(buffer);
			chanceToShowAd = protocol.ReadInt(buffer);
			// shopShowPercentSign is the last value; a setting appended after it must also be
			// appended after the matching WriteBool.
			shopShowPercentSign = protocol.ReadBool(buffer);

			base.ReadPacketData (protocol, buffer, pf);
		}

		/// <summary>
		/// Writes the same 39 values in the reader's order, then the base data. No field is
		/// optional, so each must hold its intended value before sending, since defaults such as
		/// false and 0 go out like any other value.
		/// </summary>
		protected override void WritePacketData(BranoVex.Network.IProtocol protocol, BranoVex.Network.Buffer.ByteBuffer buffer, BranoVex.Network.Packets.IPacketFactory pf)
		{
			protocol.WriteBool(buffer, DefaultAlwaysMove);
			protocol.WriteBool(buffer, DefaultShowButtons);
			protocol.WriteBool(buffer, DefaultControlsJoystick);
			protocol.WriteFloat(buffer, DefaultMusicVol);
			protocol.WriteFloat(buffer, DefaultSoundVol);
			protocol.WriteInt(buffer, ShowAddEventIntervalSec);
			protocol.WriteInt(buffer, PoorConnectionMs);
			protocol.WriteInt(buffer, MinScoreToShowBanner);
			protocol.WriteBool(buffer, RespawnByVideoAds);
			protocol.WriteBool(buffer, ContinueUseNoButton);
			protocol.WriteInt(buffer, FBConnectBonus);
			protocol.WriteFloat(buffer, OpenFishBowlPerMinuteCost);
			protocol.WriteInt(buffer, SpeedUpFishBowlByVideoMinutes);
			protocol.WriteInt(buffer, FreeFishBowlOpenMinutes);
			protocol.WriteInt(buffer, referralLimit);
			protocol.WriteInt(buffer, continueCountdownSec);
			protocol.WriteInt(buffer, fbFriendsLimit);
			protocol.WriteInt(buffer, fbFriendInviteChipReward);
			protocol.WriteInt(buffer, coinsForWatchingVideo);
			protocol.WriteInt(buffer, shellsForWatchingVideo);
			// Kept at this position to mirror the reader, which expects this bool right after
			// shellsForWatchingVideo.
			protocol.WriteBool(buffer, DefaultControlsFixedJoystick);
			protocol.WriteInt(buffer, fbFriendInvitePremiumReward);
			protocol.WriteInt(buffer, referralsChipLimitReward);
			protocol.WriteInt(buffer, referralsPremiumLimitReward);
			protocol.WriteBool(buffer, pooTutorialOn);
			// ClaimFishPerMinuteCost is written as a float between pooTutorialOn and
			// noFriendsPopupChance, matching ReadFloat at the same place in the reader.
			protocol.WriteFloat(buffer, ClaimFishPerMinuteCost);
			protocol.WriteInt(buffer, noFriendsPopupChance);
			protocol.WriteInt(buffer, friendsPopupChance);
			protocol.WriteInt(buffer, maxTournamentTickets);
			protocol.WriteInt(buffer, tournamentJoinDisabledMinutes);
			protocol.WriteInt(buffer, watchingVideoDailyLimit);
			protocol.WriteBool(buffer, christmaxTimeOn);
			protocol.WriteInt(buffer, giftInboxSize);
			protocol.WriteBool(buffer, androidAdsEnabled);
			protocol.WriteBool(buffer, iosAdsEnabled);
			protocol.WriteInt(buffer, videoAdFrequency);
			protocol.WriteInt(buffer, minGamesBeforeShowingAds);
			protocol.WriteInt(buffer, chanceToShowAd);
			// This is the last setting written; the base data follows immediately, as in the
			// reader.
			protocol.WriteBool(buffer, shopShowPercentSign);

			base.WritePacketData (protocol, buffer, pf);
		}
	}
}
