/*
 * Runs the client lobby. It shows or hides the lobby UI as the game state changes, and it pushes
 * coin, premium currency and trophy updates into LobbyController. It also builds join-game
 * requests. Callers store the join parameters with SetPacketParams, then call OnRequestJoinGame,
 * which sends a plain play packet or a play-with-friend packet depending on whether a friend id
 * was stored. Server replies arrive through the PacketListener methods: a play response passes the
 * table address and token to Server, and a failure shows a popup whose button cancels loading.
 * Challenge joins take a separate path that may first show a poor-connection warning at most once
 * a day.
 */
using System;
using System.Net;

using BranoVex.Auth;
using BranoVex.Network;
using BranoVex.Network.Packets;

using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using EatMe.Achievement;
using EatMe.GameState;
using EatMe.UI.Lobby_2_0;
using EatMe.Movement;
using EatMe.FriendList;
using EatMe.Config;
using EatMe.Scripts.Util;
using EatMe.Popup;
using EatMe.GameData;
using EatMe.Scripts.GameData;
using EatMe.Tournament;
using EatMe.Tutorial;
using EatMe.FishBowl;
using EatMe.Analytics;
using EatMe.FishCollection;
using Assets.EatMe.Scripts.Tapjoy;
using EatMe.PingPong;

using BranoVex.Util;
using SmartLocalization;
using Debug = BranoVex.Util.Debug;

/// <summary>
/// Join parameters live in fields between SetPacketParams and the next send, so they carry over to
/// later joins until they are overwritten.
/// </summary>
public class LobbyService : Singleton<LobbyService> 
{
    private const string PLAY_FAILED_TITLE_KEY = "play_failed_title";
    private const string PLAY_FAILED_MSG_KEY = "play_failed_msg";
    private int _onlineFriendsCount;
    /// <summary>
    /// PlayerPrefs key for the time the poor-connection warning last appeared. It is written with
    /// DateTime.Now.ToString() and read back with DateTime.Parse.
    /// </summary>
    private string POOR_CONNECTION_SHOWN_TIME = "PoorConnectionTime";

    //Play Request Params
    private bool isPacketFreshWorld;
    /// <summary>
    /// Sent in both kinds of play packet, and also saved to BATTLE_REGION_ID by SetPacketParams.
    /// </summary>
    private sbyte selectedRegion;
    private string friendTableFwUUID;
    /// <summary>
    /// Zero selects CM_PLAY; any other value selects CM_PLAY_WITH_FRIEND in SendJoinGameRequest.
    /// </summary>
    private long friendId;

    public event Action<SM_GAME_SETTINGS> OnReceivedGameSettingEvent;
    public event Action<int> OnlineFriendsCountUpdated;
    public event Action<bool> OnShowLobbyEvent;

    private bool IsPoorConncetionShownBefore24Hrs
    {
        get
        {
            if(PlayerPrefs.GetString(POOR_CONNECTION_SHOWN_TIME) == string.Empty)
            {
                return true;
            }

            // Returns true only when the last warning is more than 24 hours old, so the
            // poor-connection popup shows at most once a day. An unset key returns true above, so
            // on a fresh install the popup can appear on the first poor-connection join.
            if((DateTime.Now - DateTime.Parse(PlayerPrefs.GetString(POOR_CONNECTION_SHOWN_TIME))).TotalHours > 24)
            {
                return true;
            }
            
            // For example, a warning stored 25 hours ago gives TotalHours 25, which is over 24, so
            // the result is true; one stored 23 hours ago falls through to this false.
            return false;
        }
    }

    /// <summary>
    /// Packet listeners are registered and service events subscribed here, so every handler below
    /// depends on this running first.
    /// </summary>
    protected override void OnInitialized()
    {
        Server.INSTANCE.RegisterPacketListeners(this);
        Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateUpdated;
        
        MonoSingleton<LoginService>.Instance.OnLoginStateUpdated += OnLoginStateUpdated;
        Singleton<PlayerGameDataService>.Instance.OnPlayerCoinUpdated += OnPlayerCoinUpdate;
        Singleton<PlayerGameDataService>.Instance.OnPlayerPremiumCurrencyUpdated += OnPremiumCurrencyUpdated;
        Singleton<PlayerGameDataService>.Instance.OnPlayerTrophiesUpdated += OnTrophiesUpdated;
        // Starts with the lobby hidden, so it appears only when the state becomes LOBBY or
        // OnRequestShowLobby runs. With false, OnShowLobbyEvent still fires, but the tutorial and
        // Tapjoy branch is skipped.
        ShowLobby(false);
    }
    
    private void OnGameStateUpdated(GameState gameState)
    {
        UpdateLobbyUI(gameState);
        ReportTapjoyEventInLobby(gameState);
    }
    
    /// <summary>
    /// OFFLINE shows the disconnection popup without hiding the lobby, LOBBY shows it and completes
    /// loading, and TABLE hides it. Any other state changes nothing.
    /// </summary>
    private void UpdateLobbyUI(GameState gameState)
    {
        switch (gameState)
        {
            case GameState.OFFLINE:
                MonoSingleton<PopupManager>.Instance.ShowDisconnectionPopup();
                break;

            case GameState.LOBBY:
                ShowLobby(true);
                Singleton<LoadingController>.Instance.LoadCompleted();
                break;

            case GameState.TABLE:
                ShowLobby(false);
                break;
        }
    }

    private void ReportTapjoyEventInLobby(GameState gameState)
    {
    }

    private void OnLoginStateUpdated(LoginService.LoginState state)
    {
    }

    /// <summary>
    /// The loading started here is cancelled by the play-failed popup's callback if the server
    /// refuses the join.
    /// </summary>
    public void OnRequestJoinGame()
    {
        Singleton<LoadingController>.Instance.StartLoading();
        SendJoinGameRequest();
    }

    private void SendJoinGameRequest()
    {
        // Every join clears the stored tournament ranking and sets tournament mode to false before
        // sending.
        MonoSingleton<ConfigService>.Instance.DeletePlayerPref(ConfigNames.TOURNAMENT_LAST_RANKING);

        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.BATTLE_TOURAMENT_MODE, false);

        Singleton<AnalyticsService>.Instance.SendClientEventWithFloatValue(Calleza.Enums.ClientAnalyticEvent.FISH_BOWL_COUNT_ON_GAME_START, Singleton<FishBowlService>.Instance.FishBowlCount());

        Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent (Calleza.Enums.ClientAnalyticEvent.START_GAME_WITH_FISH, Singleton<FishCollectionService>.Instance.GetSelectedFish().Name);

        // DEATH_MATCH is logged as timed mode; every other game type is logged as infinite mode.
        Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent ((Singleton<GameService>.Instance.GameType == Calleza.Enums.GameType.DEATH_MATCH ? Calleza.Enums.ClientAnalyticEvent.PLAY_TIMED_MODE : Calleza.Enums.ClientAnalyticEvent.PLAY_INFINITE_MODE) );

        Debug.Log("Sending join game reuqest " + friendId);

        if (friendId == 0)
        {
            // freshWorld is also forced true when the player has pending friend requests. For
            // example, a stored flag of false with 2 requests sends true. The friend packet below
            // uses only the stored flag.
            CM_PLAY packet = new CM_PLAY
            {
                gameType = Singleton<GameService>.Instance.GameType,
                freshWorld = isPacketFreshWorld || Singleton<FriendService>.Instance.FriendRequests.Length > 0,
                alwaysMove = MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.DEFAULT_ALWAYS_MOVE),
                regionId = selectedRegion,
                isJoystick = (MonoSingleton<ConfigService>.Instance.GetConfigEnum<MovementType>(ConfigNames.DEFAULT_CONTROLS) == MovementType.JOYSTICK)
            };
            Server.INSTANCE.SendPacket(packet);
            // Only the plain path logs REQUEST_JOIN_GAME, with the current coin balance as its
            // value.
            Singleton<AnalyticsService>.Instance.SendClientEventWithFloatValue(Calleza.Enums.ClientAnalyticEvent.REQUEST_JOIN_GAME, GameDataContainer.PlayerData.coin);
        }
        else
        {
            // Adds the friend id and the table UUID stored by SetPacketParams to the usual play
            // settings.
            CM_PLAY_WITH_FRIEND packet = new CM_PLAY_WITH_FRIEND
            {
                gameType = Singleton<GameService>.Instance.GameType,
                freshWorld = isPacketFreshWorld,
                alwaysMove = MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.DEFAULT_ALWAYS_MOVE),
                isJoystick = (MonoSingleton<ConfigService>.Instance.GetConfigEnum<MovementType>(ConfigNames.DEFAULT_CONTROLS) == MovementType.JOYSTICK),
                friendToJoinId = friendId,
                tableFwUUID = friendTableFwUUID,
                regionId = selectedRegion
            };
            Server.INSTANCE.SendPacket(packet);
        }

        // Runs after either packet is sent. Queued invitations go out, and achievement counters
        // and the split, skill and evolution counts restart from zero for the new game.
        Singleton<FriendService>.Instance.FireQueuedFriendInvitations();

        MonoSingleton<AchievementService>.Instance.ResetCounters();
        MonoSingleton<ConfigService>.Instance.ResetCount(ConfigNames.SPLIT_IN_GAME_COUNT);
        MonoSingleton<ConfigService>.Instance.ResetCount(ConfigNames.USE_SKILL_IN_GAME_COUNT);
        MonoSingleton<ConfigService>.Instance.ResetCount(ConfigNames.EVO_IN_GAME_COUNT);
    }

    /// <summary>
    /// Unlike SendJoinGameRequest, this ignores the stored join parameters. It sets
    /// BATTLE_REGION_ID to -1 and hands the request to ChallengeService.
    /// </summary>
    public void SendJoinChallengeGameRequest(sbyte challengeId, sbyte fishId, sbyte fishSkinId)
    {
        // The warning needs both a poor table connection and no warning in the last 24 hours. The
        // time is saved before the popup opens, so calls within the next day skip it. The popup
        // has no callback, so the join continues either way.
        if(MonoSingleton<PingPongService>.Instance.IsPoorTableConnection && IsPoorConncetionShownBefore24Hrs)
        {
            PlayerPrefs.SetString(POOR_CONNECTION_SHOWN_TIME, DateTime.Now.ToString());
            MonoSingleton<PopupManager>.Instance.Open<GenericPopupController>();
            PopupController<GenericPopupController>.Instance.ShowMessage(
                LanguageManager.Instance.GetTextValue("GenericPopiup_PoorConnectionHeading"),
                LanguageManager.Instance.GetTextValue("GenericPopiup_PoorConnectionDesc"),
                LanguageManager.Instance.GetTextValue("Button_Ok"),
                null);
        }

        Singleton<LoadingController>.Instance.StartLoading();

        MonoSingleton<ConfigService>.Instance.DeletePlayerPref(ConfigNames.TOURNAMENT_LAST_RANKING);

        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.BATTLE_TOURAMENT_MODE, false);

        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.BATTLE_REGION_ID, -1);

        Singleton<AnalyticsService>.Instance.SendClientEventWithFloatValue(Calleza.Enums.ClientAnalyticEvent.FISH_BOWL_COUNT_ON_GAME_START, Singleton<FishBowlService>.Instance.FishBowlCount());

        Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent (Calleza.Enums.ClientAnalyticEvent.START_GAME_WITH_FISH, Singleton<FishCollectionService>.Instance.GetSelectedFish().Name);

        Singleton<ChallengeService>.Instance.StartChallengeBattleRequest(challengeId, fishId, fishSkinId);

        Singleton<FriendService>.Instance.FireQueuedFriendInvitations();

        MonoSingleton<AchievementService>.Instance.ResetCounters();
        MonoSingleton<ConfigService>.Instance.ResetCount(ConfigNames.SPLIT_IN_GAME_COUNT);
        MonoSingleton<ConfigService>.Instance.ResetCount(ConfigNames.USE_SKILL_IN_GAME_COUNT);
        MonoSingleton<ConfigService>.Instance.ResetCount(ConfigNames.EVO_IN_GAME_COUNT);
    }

    /// <summary>
    /// Listeners are notified of every show or hide. Only when showing, and when SETUP_PLAYER_NAME
    /// is true, does it open either the welcome-back tutorial or the Tapjoy placements, never both.
    /// </summary>
    private void ShowLobby(bool flag)
    {
        Singleton<LobbyController>.Instance.ShowLobby(flag);

        if(OnShowLobbyEvent != null)
        {
            OnShowLobbyEvent(flag);
        }

        if(flag && MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.SETUP_PLAYER_NAME))
        {
            if(Singleton<TutorialStateService>.Instance.IsWelcomeBackTutorialNeeded)
            {
                PopupController<WelcomeBackTutorialPopupController>.Instance.Show();
            }
            else
            {
                MonoSingleton<TapjoyPlacement>.Instance.OnShowAvailablePlacements();
            }
        }
    }

    /// <summary>
    /// These three handlers ignore any event data and read the current value from
    /// GameDataContainer.PlayerData.
    /// </summary>
    private void OnPlayerCoinUpdate()
    {
        Singleton<LobbyController>.Instance.UpdatePlayerCoin(GameDataContainer.PlayerData.coin);
    }

    private void OnPremiumCurrencyUpdated()
    {
        Singleton<LobbyController>.Instance.UpdatePremiumCurrency(GameDataContainer.PlayerData.PremiumCurrency);
    }
    
    private void OnTrophiesUpdated()
    {
        Singleton<LobbyController>.Instance.UpdateTrophies(GameDataContainer.PlayerData.PlayerStats.trophies);
    }

    //packet handler
    [PacketListener]
    private void OnDoubleCoinDayDataReceived(SM_DOUBLE_COIN_DAY_STATE packet)
    {
        Singleton<LobbyController>.Instance.SetDoubleCoinDayState(packet.on);
    }

    /// <summary>
    /// Only forwards the packet to subscribers. Nothing is stored, so a subscriber added after the
    /// packet arrives never sees it.
    /// </summary>
    [PacketListener]
    private void OnReceiveGameSettings(SM_GAME_SETTINGS packet)
    {
        if(OnReceivedGameSettingEvent != null)
        {
            OnReceivedGameSettingEvent(packet);
        }
    }

    /// <summary>
    /// The public IP string is parsed with IPAddress.Parse and passed to JoinTable with the host
    /// name, port and auth token.
    /// </summary>
    [PacketListener]
    private void OnReceivePlayResponse(SM_PLAY_RESPONSE packet)
    {
        Debug.LogWarning("Received play response: host=" + packet.publicHostname + " publicIp: " + packet.publicIP + " port: " + packet.port);
        Server.INSTANCE.JoinTable(packet.publicHostname, packet.port, IPAddress.Parse(packet.publicIP), packet.authToken);
    }

    /// <summary>
    /// The reason is cast to int to fill the placeholder in the localized message. The button text
    /// is empty, and the callback cancels the loading the join request started.
    /// </summary>
    [PacketListener]
    private void OnReceivePlayFailedResponse(SM_PLAY_FAILED_RESPONSE packet)
    {
        Debug.LogWarning("Play failed reason: host=" + packet.reason);
        PopupController<GenericPopupController>.Instance.ShowMessage(LanguageManager.Instance.GetTextValue(PLAY_FAILED_TITLE_KEY), string.Format(LanguageManager.Instance.GetTextValue(PLAY_FAILED_MSG_KEY), (int)packet.reason), string.Empty, Singleton<LoadingController>.Instance.CancelLoading);
    }
        
    /// <summary>
    /// Stores the count and raises OnlineFriendsCountUpdated with it.
    /// </summary>
    public void UpdateFriendsOnlineCount(int count)
    {
        _onlineFriendsCount = count;
        if(OnlineFriendsCountUpdated != null)
        {
            OnlineFriendsCountUpdated(_onlineFriendsCount);
        }
    }
        
    public void ShowPage(PageType page)
    {
        Singleton<LobbyController>.Instance.ChangePageFromOutside(page);
    }

    /// <summary>
    /// Loading starts and completes within this one call, around ShowLobby(true).
    /// </summary>
    public void OnRequestShowLobby()
    {
        Singleton<LoadingController>.Instance.StartLoading();
        ShowLobby(true);
        Singleton<LoadingController>.Instance.LoadCompleted();
    }

    /// <summary>
    /// Must be called before OnRequestJoinGame, because the values persist between joins. A later
    /// plain join therefore needs joinFriendId 0, or it sends a friend packet again.
    /// </summary>
    public void SetPacketParams(bool freshWorld, sbyte region, string tableFwUUID, long joinFriendId)
    {
        isPacketFreshWorld = freshWorld;
        selectedRegion = region;
        friendTableFwUUID = tableFwUUID;
        friendId = joinFriendId;

        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.BATTLE_REGION_ID, selectedRegion);
    }
}
