/*
 * Boots the game from one persistent MonoBehaviour singleton. Awake creates the logging and config
 * services, then the data, game state, lobby and feature services, by reading each Instance. Only
 * after all of them exist does it tell the network Server that the packet receivers are ready.
 * Start sends launch analytics, including the connection type and, outside WebGL, whether the host
 * resolves only to IPv6 addresses. Unity's quit and pause callbacks are raised again as C# events
 * that other code can subscribe to.
 */
using EatMe.Scripts.Util;
using UnityEngine;
using System;
using EatMe.Analytics;
using BranoVex.Util;
using EatMe.FriendList;
using Calleza.Enums;
using Calleza.Packets;
using System.Runtime.Serialization.Formatters.Binary;
using EatMe.Popup;
using EatMe.PushNotification;
using EatMe.Character;
using System.Diagnostics;
using BranoVex.Network;
using System.Net;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using UnityEngine.Profiling;
using System.Linq;
using EatMe.GameData;
using EatMe.Config;
using EatMe.GameState;
using UnityEngine.Advertisements;

/// <summary>
/// Instantiates the game services.
/// </summary>
public class EatMeGameLauncher : MonoSingleton<EatMeGameLauncher>
{
    public event System.Action<bool> OnApplicationPausedEvent;
    public event System.Action OnApplicationQuitEvent;

    protected override void Awake()
    {
        base.Awake();

        Profiler.maxNumberOfSamplesPerFrame = -1;
        // Plain Log messages are written without stack traces; warnings and errors keep theirs.
        Application.SetStackTraceLogType(LogType.Log, StackTraceLogType.None);

        // The locals are not used otherwise; reading Instance is what creates each singleton, so
        // the order of these lines is the order of creation.
        var logsHandler     = Singleton<LogsHandler>.Instance;
        var configService   = MonoSingleton<ConfigService>.Instance;
        // Init runs here, before any service below is created.
        configService.Init();

        var servicePush = Singleton<ServicePushNotification>.Instance;
        var everyplayService = Singleton<EatMe.Util.EveryplayService>.Instance;

        //Launch all Data and Important Services 
        var playerGameDataService = Singleton<PlayerGameDataService>.Instance;
        var saveDatatService = Singleton<SavedDataService>.Instance;

        var analyticsService = Singleton<AnalyticsService>.Instance;
        var gameStateService = Singleton<GameStateService>.Instance;

        var gameService = Singleton<GameService>.Instance;
        var lobbyService = Singleton<LobbyService>.Instance;
        var gameOverService = Singleton<EatMe.GameOver.ServiceGameOver>.Instance;

        var skillService = Singleton<EatMe.Skills.ServiceSkills>.Instance;
        var fishBowlService = Singleton<EatMe.FishBowl.FishBowlService>.Instance;

        var profileService = Singleton<EatMe.Profile.ProfileService>.Instance;
        var fishCollectionService = Singleton<EatMe.FishCollection.FishCollectionService>.Instance;
        var loadingService = Singleton<LoadingController>.Instance;
        var tutorialService = Singleton<EatMe.Tutorial.TutorialStateService>.Instance;
        // Reads FishBowlService a second time, so this line returns the instance already created
        // above and creates nothing new.
        var chestRewardsTable = Singleton<EatMe.FishBowl.FishBowlService>.Instance;
        var shopService = Singleton<EatMe.Shop.ShopService>.Instance;
        var friendListService = Singleton<FriendService>.Instance;
        var giftService = Singleton<EatMe.Gifting.GiftService>.Instance;
        var clansService = Singleton<EatMe.Clans.ClansService>.Instance;
        var leaderboardService = Singleton<EatMe.Leaderboard.LeaderboardService>.Instance;
        var dailyRewardService = Singleton<EatMe.DailyReward.DailyRewardService>.Instance;
        var missionService = Singleton<EatMe.Mission.MissionService>.Instance;
        var popupQueueService = Singleton<EatMe.Lobby.LobbyPopupQueueService>.Instance;
        var tapjoyService = Singleton<EatMe.Tapjoy.TapjoyService>.Instance;
        var gameSessionAnalyticsService = Singleton<GameSessionAnalyticsService>.Instance;
        
        var announcementService = Singleton<EatMe.UI.Announcements.ServiceAnnouncements>.Instance;
        var offlineRewardService = Singleton<EatMe.OfflineReward.OfflineRewardService>.Instance;

        var challengeService = Singleton<ChallengeService>.Instance;
        // Launch network
        Server.INSTANCE.AllPacketReceiverIsReady();
    }

    void Start()
    {
        // Sends the launch event first, then the reachability that Unity reports, as the
        // connection type.
        Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.GAME_STARTED);
        Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.CONNECTION_TYPE, Application.internetReachability);
        // Host name and address lookups through System.Net.Dns are skipped on WebGL builds.
        if (Application.platform != RuntimePlatform.WebGLPlayer)
        {
            var hostname = Dns.GetHostName();
            if(!string.IsNullOrEmpty(hostname))
            {
                BranoVex.Util.Debug.LogFormat("Dns.GetHostName : {0}", hostname);
                IPAddress[] address = Dns.GetHostAddresses(hostname);
                if(address != null)
                {// 왜 ipv6가 있을까? IPV6을 지원안해주면 앱 심사에서 탈락할 수 있기 때문이지.
                    // All returns true for an empty array, so a host with no addresses is reported
                    // as IPv6-only; a single IPv4 address is enough to report InterNetwork.
                    bool bIsIpv6Only = address.All((IPAddress ip) => ip.AddressFamily == AddressFamily.InterNetworkV6);
                    Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.NETWORK_TYPE, bIsIpv6Only ? AddressFamily.InterNetworkV6 : AddressFamily.InterNetwork);
                    BranoVex.Util.Debug.Log("Is network IPV6 only? " + bIsIpv6Only);
                }
            }
            else
            {
                BranoVex.Util.Debug.LogWarning("Dns.GetHostName() is NULL");
            }
        }
    }

    private void OnApplicationQuit()
    {
        // The null check covers the case where nothing has subscribed.
        if (OnApplicationQuitEvent != null)
        {
            OnApplicationQuitEvent();
        }
    }

    /// <summary>
    /// Unity's pause callback; handlers subscribe through OnApplicationPausedEvent.
    /// </summary>
    private void OnApplicationPause(bool isPaused)
    {
        // Forwards isPaused unchanged: true when the app is paused, false when it resumes.
        if (OnApplicationPausedEvent != null)
        {
            OnApplicationPausedEvent(isPaused);
        }
    }
}
