/*
 * Keeps one in-memory table of game settings keyed by ConfigNames. Awake seeds it with client
 * defaults and player-stored values, and the server's SM_GAME_SETTINGS packet later overwrites it.
 * Values that go through Unity PlayerPrefs are always written and read back as strings, while
 * server and hard-coded values keep their own types. The typed getters handle either form by
 * parsing ToString(). SetPlayerPref updates the table and PlayerPrefs together, and AddCount and
 * ResetCount build on it for counters. Defaults must be registered before any getter runs, which
 * is why Awake does that first.
 */
using System;
using System.Collections.Generic;
using BranoVex.Audio;
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Packets;
using EatMe.Character;
using EatMe.Movement;
using EatMe.Scripts.Util;
using EatMe.UI.Game;
using EatMe.Util;
using BranoVex.Util;
using EatMe.FriendList;
using BranoVex.Config;
using GameAnalyticsSDK;

namespace EatMe.Config {
	public class ConfigService : MonoSingleton<ConfigService> {

		private const string BUILD_CONFIG_PATH = "Config/CallezaTollBoxConfig";

		#region local configs (not served by backend)
		/// <summary>
		/// Serializable with public fields so Unity can store these values with the component
		/// instead of taking them from the settings table.
		/// </summary>
		[Serializable]
		public class SupportInfo {
			public string EmailAddress;
			public string EmailBody;
		}
		public SupportInfo SupportConfig;

		[Serializable]
		public class ShareInfo {
			public string ShareFromLobbyText;
		}
		public ShareInfo ShareConfig;
		#endregion

		/// <summary>
		/// Values are a mix of boxed int, float, bool and enum values and PlayerPrefs strings.
		/// Readers go through the Get* methods, which convert via ToString() and parse, so both 250
		/// and "250" give 250 from GetConfigInt.
		/// </summary>
		private readonly Dictionary<ConfigNames, object> config = new Dictionary<ConfigNames, object>();

		/// <summary>
		/// Build-time settings asset loaded in Awake from BUILD_CONFIG_PATH; it stays null until
		/// Awake has run.
		/// </summary>
		public BranoVexConfig Config { get; private set; }

		protected override void Awake() {
			base.Awake();

			// Defaults go in before the packet listener is registered, so every key they cover can
			// be read even if no server settings arrive.
			RegisterClientDefaults();

			// Resources.Load returns null when no asset of that type exists at the path, and the
			// loop below dereferences Config, so the asset has to be present in a Resources
			// folder.
			Config = UnityEngine.Resources.Load<BranoVexConfig>(BUILD_CONFIG_PATH);

			Server.INSTANCE.RegisterPacketListeners(this);
			// Every build entry in the GameAnalytics settings is overwritten with the version from
			// the loaded config; the length of the list is not changed.
			for (int i = 0; i < GameAnalytics.SettingsGA.Build.Count; i++) {
				GameAnalytics.SettingsGA.Build[i] = Config.AuthConfig.ClientVersionStr;
			}
		}

		/// <summary>
		/// Re-runs RegisterClientDefaults. After server settings have arrived, this puts keys such
		/// as POOR_CONNECTION_MS and MAX_TICKET_COUNT back to their local values until the next
		/// settings packet.
		/// </summary>
		public void Init() {
			RegisterClientDefaults();
		}

		/// <summary>
		/// Packet handler registered in Awake through Server.INSTANCE.RegisterPacketListeners.
		/// Plain server values replace whatever is in the table. Player-adjustable options pass
		/// through GetPlayerPref, so a value the player has stored wins and the packet value is
		/// only the fallback. Server-only values stay in memory and are never written to
		/// PlayerPrefs.
		/// </summary>
		[PacketListener]
		private void OnReceiveGameSettings(SM_GAME_SETTINGS packet) {

			//override defaults with new settings from server

			config[ConfigNames.FIXED_JOYSTICK] = packet.DefaultControlsFixedJoystick;
			config[ConfigNames.DEFAULT_ALWAYS_MOVE] = GetPlayerPref(ConfigNames.DEFAULT_ALWAYS_MOVE, packet.DefaultAlwaysMove);
			config[ConfigNames.DEFAULT_SHOW_BUTTONS] = GetPlayerPref(ConfigNames.DEFAULT_SHOW_BUTTONS, packet.DefaultShowButtons);
			config[ConfigNames.DEFAULT_MUSIC_VOLUME] = GetPlayerPref(ConfigNames.DEFAULT_MUSIC_VOLUME, packet.DefaultMusicVol);
			config[ConfigNames.DEFAULT_SOUND_VOLUME] = GetPlayerPref(ConfigNames.DEFAULT_SOUND_VOLUME, packet.DefaultSoundVol);
			// The packet's bool picks the fallback enum. The stored result is the enum name as a
			// string, e.g. "TAP", which GetConfigEnum<MovementType> parses back.
			config[ConfigNames.DEFAULT_CONTROLS] = GetPlayerPref(ConfigNames.DEFAULT_CONTROLS, packet.DefaultControlsJoystick ? MovementType.JOYSTICK : MovementType.TAP);
			// Keys set here but not in RegisterClientDefaults, such as FIXED_JOYSTICK or
			// CHANCE_TO_SHOW_AD_PERCENT, are absent from the table until this packet arrives
			// unless written through SetPlayerPref. Until then the int, float, string and enum
			// getters throw for them and GetConfigBool returns false. Server values also replace
			// local defaults, e.g. MIN_SCORE_TO_SHOW_BANNER 50 and POOR_CONNECTION_MS 250 become
			// whatever the packet sends.
			config[ConfigNames.MIN_SCORE_TO_SHOW_BANNER] = packet.MinScoreToShowBanner;
			config[ConfigNames.POOR_CONNECTION_MS] = packet.PoorConnectionMs;
			config[ConfigNames.SHOW_AD_EVENT_INTERVAL_SECONDS] = packet.ShowAddEventIntervalSec;
			config[ConfigNames.RESPAWN_BY_VIDEO_ADS] = packet.RespawnByVideoAds;
			config[ConfigNames.CONTINUE_USE_NO_BUTTON] = packet.ContinueUseNoButton;
			config[ConfigNames.FB_CONNECT_BONUS] = packet.FBConnectBonus;
            // The push notification toggle comes only from PlayerPrefs, with true as the fallback;
            // the packet has no field for it.
            config[ConfigNames.TOGGLE_PUSH_NOTIFICATION] = GetPlayerPref(ConfigNames.TOGGLE_PUSH_NOTIFICATION, true);
			// Replaces the hard-capped default of 1. TOURNAMENT_COOLDOWN_COST is not sent here and
			// stays at 1.
			config[ConfigNames.OPEN_FISH_BOWL_PER_MINUTE_COST] = packet.OpenFishBowlPerMinuteCost;
			config[ConfigNames.CONTINUE_COUNTDOWN_SEC] = packet.continueCountdownSec;
			config[ConfigNames.DEFAULT_BUTTON_POSITION] = GetPlayerPref(ConfigNames.DEFAULT_BUTTON_POSITION, ButtonPositionType.LEFT);
			config[ConfigNames.DEFAULT_VIBRATION] = GetPlayerPref(ConfigNames.DEFAULT_VIBRATION, true);
			config[ConfigNames.CLAIM_FISH_PER_MINUTE_COST] = packet.ClaimFishPerMinuteCost;

			// Volumes are applied after the table is filled, so a stored "0.5" reaches the audio
			// service as 0.5f through GetConfigFloat.
			AudioService.Instance.SetVolumeBG(GetConfigFloat(ConfigNames.DEFAULT_MUSIC_VOLUME));
			AudioService.Instance.SetVolumeSFX(GetConfigFloat(ConfigNames.DEFAULT_SOUND_VOLUME));

			// Invite reward amounts go straight to FriendService instead of into the table.
			FriendService.Instance.UpdateFBInviteRewardAmmount(packet.fbFriendInviteChipReward, packet.fbFriendInvitePremiumReward, packet.referralsChipLimitReward, packet.referralsPremiumLimitReward);
			// Replaces the MAX_FRIEND_INVITE_LIMIT that RegisterClientDefaults read from
			// PlayerPrefs, without writing the new value back to PlayerPrefs.
			config[ConfigNames.MAX_FRIEND_INVITE_LIMIT] = packet.referralLimit;
			config[ConfigNames.WATCH_VIDEO_REWARD] = packet.shellsForWatchingVideo;
			Debug.Log("Settings : Get invite bonus ammunt from server " + packet.fbFriendInvitePremiumReward + " max invites " + packet.fbFriendsLimit + " max reward " + packet.referralsPremiumLimitReward);

			config[ConfigNames.ENABLE_POO_TUTORIAL] = packet.pooTutorialOn;
			config[ConfigNames.MAX_TICKET_COUNT] = packet.maxTournamentTickets;
			config[ConfigNames.INVITE_FRIEND_POPUP_CHANCE] = packet.friendsPopupChance;
			config[ConfigNames.INVITE_FRIEND_WITH_NO_FRIENDS_CHANCE] = packet.noFriendsPopupChance;
			config[ConfigNames.WATCH_VIDEO_LIMIT] = packet.watchingVideoDailyLimit;
            // Same 0.05 as the local default, so this key never depends on the server.
            config[ConfigNames.FISH_TURN_ANGLE_PER] = 0.05f;
			// Overwrites the DEFAULT_ALWAYS_MOVE value read above, so after this packet it is true
			// whatever the player or server chose.
			config[ConfigNames.DEFAULT_ALWAYS_MOVE] = true;
			config[ConfigNames.CHRISTMAX_TIME_ON] = packet.christmaxTimeOn;
			Debug.Log("=== TODO HARD CODE FISH_HAT_ID to 0 if CHRISTMAX_TIME_ON is true, else -1");
			config[ConfigNames.FISH_HAT_ID] = packet.christmaxTimeOn ? 0 : -1;
			config[ConfigNames.BOWL_FREE_UNLOCK_TIME_MINS] = packet.FreeFishBowlOpenMinutes;
			config[ConfigNames.BOWL_SPEED_UP_AMOUNT_MINS] = packet.SpeedUpFishBowlByVideoMinutes;
			config[ConfigNames.TOURNAMENT_JOIN_DISABLED_MINS] = packet.tournamentJoinDisabledMinutes;

			config[ConfigNames.GIFT_INBOX_SIZE] = packet.giftInboxSize;

			config[ConfigNames.CHANCE_TO_SHOW_AD_PERCENT] = packet.chanceToShowAd;
			config[ConfigNames.IS_ANDROID_ADS_ENABLED] = packet.androidAdsEnabled;
			config[ConfigNames.IS_IOS_ADS_ENABLED] = packet.iosAdsEnabled;
			config[ConfigNames.VIDEO_AD_FREQUENCY] = packet.videoAdFrequency;
			config[ConfigNames.MIN_GAMES_TO_WATCH_ADS] = packet.minGamesBeforeShowingAds;

			config[ConfigNames.SHOP_ENABLE_PERSENTAGE] = packet.shopShowPercentSign;
		}

		//default local fallback that can be replaced by server config

		private void RegisterClientDefaults() {
			// Seeds the table before server settings exist. Most values come from PlayerPrefs with
			// the literal as fallback, so a player-stored value survives restarts. The rest are
			// plain literals that server settings may later replace. Runs in Awake and again on
			// each Init call.
			Debug.Log("Initialized Config Service!");

			//hard capped
			config[ConfigNames.OPEN_FISH_BOWL_PER_MINUTE_COST] = 1;
			config[ConfigNames.TOURNAMENT_COOLDOWN_COST] = 1;

			// Plain literals that are not persisted; OnReceiveGameSettings overwrites both.
			config[ConfigNames.POOR_CONNECTION_MS] = 250;
			config[ConfigNames.MIN_SCORE_TO_SHOW_BANNER] = 50;

			// Stored values come back as strings: with nothing stored, the fallback 1.0f becomes
			// "1", which GetConfigFloat turns back into 1.
			config[ConfigNames.DEFAULT_MUSIC_VOLUME] = GetPlayerPref(ConfigNames.DEFAULT_MUSIC_VOLUME, 1.0f);
			config[ConfigNames.DEFAULT_SOUND_VOLUME] = GetPlayerPref(ConfigNames.DEFAULT_SOUND_VOLUME, 1.0f);
			config[ConfigNames.FIRST_GAME] = GetPlayerPref(ConfigNames.FIRST_GAME, true);
			// Unlock thresholds also read PlayerPrefs first, so a stored value replaces the
			// literal. With nothing stored, for example, BATTLE_COUNT_TO_UNLOCK_SHOP is 5.
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_QUEST] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_QUEST, 1);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_FRIEND] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_FRIEND, 3);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_SHOP] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_SHOP, 5);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_LEADERBOARD] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_LEADERBOARD, 10);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_TASK] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_TASK, 15);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_DAILYREWARD] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_DAILYREWARD, 4);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_FREE_SHELL] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_FREE_SHELL, 20);

			Debug.Log("== TODO | Hard Code Unlock Tourament Requirement to 10 Battles for test only, Reset it back to 25 !!");
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_TOURAMENT] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_TOURAMENT, 10);
			config[ConfigNames.DAILY_SHOP_TOOLTIP] = GetPlayerPref(ConfigNames.DAILY_SHOP_TOOLTIP, false);
			config[ConfigNames.HIDE_EVOLUTION_TOOLTIP] = GetPlayerPref(ConfigNames.HIDE_EVOLUTION_TOOLTIP, 0);
			config[ConfigNames.CLAIM_QUESTS_COUNT] = GetPlayerPref(ConfigNames.CLAIM_QUESTS_COUNT, 0);
			config[ConfigNames.MAX_FRIEND_INVITE_LIMIT] = GetPlayerPref(ConfigNames.MAX_FRIEND_INVITE_LIMIT, 15);
			config[ConfigNames.FISH_TURN_ANGLE_PER] = 0.05f;
			config[ConfigNames.EVERYPLAY_FACE_CAM_ENABLE] = GetPlayerPref(ConfigNames.EVERYPLAY_FACE_CAM_ENABLE, false);
			config[ConfigNames.BATTLE_TOURAMENT_MODE] = GetPlayerPref(ConfigNames.BATTLE_TOURAMENT_MODE, false);
			config[ConfigNames.ATTEMPTED_LOGIN_SOCIAL] = GetPlayerPref(ConfigNames.ATTEMPTED_LOGIN_SOCIAL, false);
			config[ConfigNames.SOCIAL_LOGIN_TOKEN] = GetPlayerPref(ConfigNames.SOCIAL_LOGIN_TOKEN, string.Empty);
			config[ConfigNames.SOCIAL_LOGIN_EXPIRED_DATE] = GetPlayerPref(ConfigNames.SOCIAL_LOGIN_EXPIRED_DATE, "0");
			config[ConfigNames.TAP_TO_SWITCH_FISH] = GetPlayerPref(ConfigNames.TAP_TO_SWITCH_FISH, true);
			config[ConfigNames.SETUP_PLAYER_NAME] = GetPlayerPref(ConfigNames.SETUP_PLAYER_NAME, false);
			config[ConfigNames.PLAYER_LOSE_COUNT] = GetPlayerPref(ConfigNames.PLAYER_LOSE_COUNT, 0);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_LOSE_COUNT] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_LOSE_COUNT, 7);
			config[ConfigNames.RANK_DEFINE_AS_LOSE] = GetPlayerPref(ConfigNames.RANK_DEFINE_AS_LOSE, 10);
			config[ConfigNames.SHOW_FUNDAMENTAL_RULES_COUNT] = GetPlayerPref(ConfigNames.SHOW_FUNDAMENTAL_RULES_COUNT, 0);
			config[ConfigNames.SHOW_SPLIT_TUTORIAL_COUNT] = GetPlayerPref(ConfigNames.SHOW_SPLIT_TUTORIAL_COUNT, 0);
			config[ConfigNames.HAVENT_SPLIT_IN_GAME_COUNT] = GetPlayerPref(ConfigNames.HAVENT_SPLIT_IN_GAME_COUNT, 0);
			config[ConfigNames.SPLIT_IN_GAME_COUNT] = GetPlayerPref(ConfigNames.SPLIT_IN_GAME_COUNT, 0);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_SPLIT_COUNT] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_SPLIT_COUNT, 7);
			config[ConfigNames.SHOW_SKILL_TUTORIAL_COUNT] = GetPlayerPref(ConfigNames.SHOW_SKILL_TUTORIAL_COUNT, 0);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_SKILL_COUNT] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_SKILL_COUNT, 7);
			config[ConfigNames.HAVENT_USE_SKILL_IN_GAME_COUNT] = GetPlayerPref(ConfigNames.HAVENT_USE_SKILL_IN_GAME_COUNT, 0);
			config[ConfigNames.USE_SKILL_IN_GAME_COUNT] = GetPlayerPref(ConfigNames.USE_SKILL_IN_GAME_COUNT, 0);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_EVO_COUNT] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_EVO_COUNT, 7);
			config[ConfigNames.HAVENT_EVO_IN_GAME_COUNT] = GetPlayerPref(ConfigNames.HAVENT_EVO_IN_GAME_COUNT, 0);
			config[ConfigNames.SHOW_EVO_TUTORIAL_COUNT] = GetPlayerPref(ConfigNames.SHOW_EVO_TUTORIAL_COUNT, 0);
			config[ConfigNames.EVO_IN_GAME_COUNT] = GetPlayerPref(ConfigNames.EVO_IN_GAME_COUNT, 0);
			config[ConfigNames.SURVIVAL_START_FRAME] = GetPlayerPref(ConfigNames.SURVIVAL_START_FRAME, -1);
			config[ConfigNames.TOURNAMENT_SELECT_FISH_TOOLTIP] = GetPlayerPref(ConfigNames.TOURNAMENT_SELECT_FISH_TOOLTIP, false);
			config[ConfigNames.TOURNAMENT_TICKET_TOOLTIP] = GetPlayerPref(ConfigNames.TOURNAMENT_TICKET_TOOLTIP, false);
			config[ConfigNames.TOURNAMENT_REGISTER_COUNT] = GetPlayerPref(ConfigNames.TOURNAMENT_REGISTER_COUNT, 0);
			config[ConfigNames.TOURNAMENT_JOIN_AGAIN_TOOLTIP] = GetPlayerPref(ConfigNames.TOURNAMENT_JOIN_AGAIN_TOOLTIP, false);
			config[ConfigNames.TOURNAMENT_EARN_START_TOOLTIP] = GetPlayerPref(ConfigNames.TOURNAMENT_EARN_START_TOOLTIP, false);
			config[ConfigNames.TUTORIAL_QUEST_INTRO_TOOLTIP] = GetPlayerPref(ConfigNames.TUTORIAL_QUEST_INTRO_TOOLTIP, false);
			config[ConfigNames.TUTORIAL_QUEST_SKIN_TOOLTIP] = GetPlayerPref(ConfigNames.TUTORIAL_QUEST_SKIN_TOOLTIP, false);
			config[ConfigNames.TUTORIAL_LOBBY_WELCOME_TOOLTIP] = GetPlayerPref(ConfigNames.TUTORIAL_LOBBY_WELCOME_TOOLTIP, false);
			config[ConfigNames.TUTORIAL_LETS_BATTLE_CALLOUT] = GetPlayerPref(ConfigNames.TUTORIAL_LETS_BATTLE_CALLOUT, false);
			config[ConfigNames.TUTORIAL_CLAIM_FISH_BOWL] = GetPlayerPref(ConfigNames.TUTORIAL_CLAIM_FISH_BOWL, false);
			config[ConfigNames.TUTORIAL_FISHSETINFO_TAP_CUSTOMIZE_CALLOUT] = GetPlayerPref(ConfigNames.TUTORIAL_FISHSETINFO_TAP_CUSTOMIZE_CALLOUT, false);
			config[ConfigNames.TUTORIAL_FISHSETINFO_INTRO_SKIN_TOOLTIP] = GetPlayerPref(ConfigNames.TUTORIAL_FISHSETINFO_INTRO_SKIN_TOOLTIP, false);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_CLANS] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_CLANS, 0);
			config[ConfigNames.BATTLE_COUNT_TO_UNLOCK_CHALLENGE] = GetPlayerPref(ConfigNames.BATTLE_COUNT_TO_UNLOCK_CHALLENGE, 0);
			config[ConfigNames.SOCIAL_USER_ID] = GetPlayerPref(ConfigNames.SOCIAL_USER_ID, string.Empty);

			
			// Plain literal, replaced by packet.maxTournamentTickets when settings arrive.
			config[ConfigNames.MAX_TICKET_COUNT] = 5;
			config[ConfigNames.RED_GLOW] = GetPlayerPref(ConfigNames.RED_GLOW, true);
			config[ConfigNames.MOVEMENT_ARROW] = GetPlayerPref(ConfigNames.MOVEMENT_ARROW, true);
			config[ConfigNames.FISH_SIZE_DIGIT] = GetPlayerPref(ConfigNames.FISH_SIZE_DIGIT, true);

			// One-time migration gated by the persisted UPDATE_3_5_0 flag. SETUP_PLAYER_NAME is
			// registered above, so it can be read here, and it seeds the tutorial flags only when
			// they have no stored value. With SETUP_PLAYER_NAME true, TUTORIAL_FEEDING and
			// TUTORIAL_CHANGE_FISH become true and TUTORIAL_WELCOME_BACK becomes false.
			// SetPlayerPref persists each result and marks the migration done, so later launches
			// take the else branch.
			config[ConfigNames.UPDATE_3_5_0] = GetPlayerPref(ConfigNames.UPDATE_3_5_0, false);
			if (!GetConfigBool(ConfigNames.UPDATE_3_5_0)) {
				// if not update to 3.5, check if is new player
				SetPlayerPref(ConfigNames.TUTORIAL_FEEDING, GetPlayerPref(ConfigNames.TUTORIAL_FEEDING, GetConfigBool(ConfigNames.SETUP_PLAYER_NAME)));
				SetPlayerPref(ConfigNames.TUTORIAL_CHANGE_FISH, GetPlayerPref(ConfigNames.TUTORIAL_CHANGE_FISH, GetConfigBool(ConfigNames.SETUP_PLAYER_NAME)));
				SetPlayerPref(ConfigNames.TUTORIAL_WELCOME_BACK, GetPlayerPref(ConfigNames.TUTORIAL_WELCOME_BACK, !GetConfigBool(ConfigNames.SETUP_PLAYER_NAME)));
				// Set update to 3.5 to done
				SetPlayerPref(ConfigNames.UPDATE_3_5_0, true);
            }
			else
            {
				// Path after the migration: stored values win, with fallbacks of false, false and
				// true.
				config[ConfigNames.TUTORIAL_FEEDING] = GetPlayerPref(ConfigNames.TUTORIAL_FEEDING, false);
				config[ConfigNames.TUTORIAL_CHANGE_FISH] = GetPlayerPref(ConfigNames.TUTORIAL_CHANGE_FISH, false);
				config[ConfigNames.TUTORIAL_WELCOME_BACK] = GetPlayerPref(ConfigNames.TUTORIAL_WELCOME_BACK, true);
			}

			config[ConfigNames.BATTLE_REGION_ID] = GetPlayerPref(ConfigNames.BATTLE_REGION_ID, -1);
			config[ConfigNames.HAVENT_EAT_ANY_CHEST_N_COIN_COUNT] = GetPlayerPref(ConfigNames.HAVENT_EAT_ANY_CHEST_N_COIN_COUNT, 0);
		}

		/// <summary>
		/// Reads the current int, adds one and persists it, so 3 becomes 4 in both the table and
		/// PlayerPrefs. The key must already hold an integer value, or GetConfigInt throws.
		/// </summary>
		public void AddCount(ConfigNames configName) {
			int count = GetConfigInt(configName);
			SetPlayerPref(configName, ++count);
		}

		public void ResetCount(ConfigNames configName) {
			SetPlayerPref(configName, 0);
		}

		/// <summary>
		/// Stores the value as a string via ToString(), so true becomes "True". Save() flushes
		/// PlayerPrefs to disk on every call.
		/// </summary>
		public void SetPlayerPref(ConfigNames configName, object newValue) {
			config[configName] = newValue;
			UnityEngine.PlayerPrefs.SetString(configName.ToString(), newValue.ToString());
			UnityEngine.PlayerPrefs.Save();
		}

		/// <summary>
		/// Removes only the PlayerPrefs entry, so the in-memory value stays and the getters still
		/// return it. The fallback appears only once a GetPlayerPref result is written into the
		/// table again, as RegisterClientDefaults does.
		/// </summary>
		public void DeletePlayerPref(ConfigNames configName) {
			UnityEngine.PlayerPrefs.DeleteKey(configName.ToString());
		}

		/// <summary>
		/// Returns the stored string, or defaultValue.ToString() when the key is absent. It never
		/// touches the table, so callers assign the result themselves. A null defaultValue throws
		/// on ToString().
		/// </summary>
		public string GetPlayerPref(ConfigNames configName, object defaultValue) {
			return UnityEngine.PlayerPrefs.GetString(configName.ToString(), defaultValue.ToString());
		}

		/// <summary>
		/// Throws KeyNotFoundException if the key was never put in the table, and FormatException
		/// if its text is not a number.
		/// </summary>
		public float GetConfigFloat(ConfigNames configName) {
			return float.Parse(config[configName].ToString());
		}

		/// <summary>
		/// Parses integers only, so a float entry such as FISH_TURN_ANGLE_PER ("0.05") throws
		/// FormatException here.
		/// </summary>
		public int GetConfigInt(ConfigNames configName) {
			return int.Parse(config[configName].ToString());
		}

		public string GetConfigString(ConfigNames configName) {
			return config[configName].ToString();
		}

		/// <summary>
		/// Unlike the other getters, this does not throw for a missing key: an absent key returns
		/// false, and a null value logs a warning and returns false. Text other than "True" or
		/// "False" in any case still makes bool.Parse throw.
		/// </summary>
		public bool GetConfigBool(ConfigNames configName) {
			object value = null;
			if (config.TryGetValue(configName, out value)) {
				if (value != null) {
					return bool.Parse(value.ToString());
				} else {
					BranoVex.Util.Debug.LogWarning(string.Format("config [{0}] is not existed", configName));
				}
			}
			return false;
		}

		/// <summary>
		/// Parses the stored enum name, so "JOYSTICK" with T = MovementType gives
		/// MovementType.JOYSTICK. Enum.Parse throws if T is not an enum or the name does not match.
		/// </summary>
		public T GetConfigEnum<T>(ConfigNames configName) {
			return (T)Enum.Parse(typeof(T), config[configName].ToString());
		}
	}
}
