/*
 * Fetches, caches and hands out leaderboard data for the lobby. Packet listeners, registered at
 * initialization, take in individual, clan, tournament and reward packets from the server, number
 * their entries by position, and pass them to a LeaderboardController and to the loaded events.
 * Show requests go through TryShowLeaderboard or TryShowClanRanking, which share the
 * loadingLeaderboard flag, so a request is refused while another is pending. Non-tournament boards
 * are cached per type until their refresh time, and the tournament board is reused for 1.5
 * minutes. The service also reports scores to the platform leaderboards and starts tournament
 * games.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EatMe.Analytics;
using EatMe.Config;
using EatMe.FriendList;
using EatMe.Lobby;
using EatMe.Movement;
using EatMe.OfflineReward;
using EatMe.Scripts;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using BranoVex.Auth;
using SmartLocalization;
using UnityEngine;
using Debug = BranoVex.Util.Debug;

namespace EatMe.Leaderboard
{
    public class LeaderboardService : Singleton<LeaderboardService>
    {
        /// <summary>
        /// Group ids as carried in the packets' groupId field: tournament boards use 1 and the
        /// trophy and other individual boards use 0.
        /// </summary>
        private const sbyte TOURNAMENT_LEADERBOARD_GROUP_ID = 1;
        private const sbyte TROPHIES_LEADERBOARD_GROUP_ID = 0;
        private const int IS_GLOBAL_LEADERBOARD = -1;

        private const string TOURNAMENT_FAILED_TITLE_KEY = "tournament_failed_title";
        private const string TOURNAMENT_FAILED_MSG_KEY = "tournament_failed_msg";
        /// <summary>
        /// Measured in minutes, because it is compared against TimeSpan.TotalMinutes: a cached
        /// tournament board younger than 90 seconds is reused instead of being requested again.
        /// </summary>
        private const float TOURNAMENT_LEADERBOARD_EXPIRED_TIME = 1.5f;

        public event Action<SM_LEADERBOARD> OnLeaderboardLoadedEvent;

        public event Action<SM_CLAN_RANKING> OnClanRankingLoadedEvent;

        [Serializable]
        public class LeaderboardConfig
        {
            public string HighScoreLeaderboardId;
            public string LongestLifeLeaderboardId;
        }

        /// <summary>
        /// Set whenever a non-tournament board is received, so ShowActiveLeaderboard reopens the
        /// last individual or clan view the player saw.
        /// </summary>
        private ClientLeaderboardType activeLeaderboardType = ClientLeaderboardType.TOTAL;
        private ClientLeaderboardFilter activeLeaderboardFilter = ClientLeaderboardFilter.Individual;

        /// <summary>
        /// Cache of the last packet per non-tournament type; HasOutdatedLeaderboard checks it to
        /// decide between a server request and replaying the stored packet.
        /// </summary>
        private readonly Dictionary<ClientLeaderboardType, SM_LEADERBOARD> leaderboards =
            new Dictionary<ClientLeaderboardType, SM_LEADERBOARD>();

        private readonly LeaderboardController leaderboardController = new LeaderboardController();
        private LeaderboardRewardInfo[] leaderboardRewardInfos;
        /// <summary>
        /// Guard shared by every show path: set when a load starts and cleared when a board or clan
        /// ranking is delivered, when the popup fallback runs, or when tournament registration is
        /// missing.
        /// </summary>
        private bool loadingLeaderboard;

        public int DailyRemainingSeconds
        {
            get
            {
                // Takes the time left until SeasonEndTime and drops its whole days, leaving only
                // the sub-day part. For example, 2 days 3 h 10 min left gives 3 h 10 min, so 11400
                // is returned.
                var remaining = SeasonEndTime - DateTime.Now;
                remaining = remaining.Subtract(new TimeSpan(remaining.Days, 0, 0, 0));
                return (int) remaining.TotalSeconds;
            }
        }

        public DateTime SeasonEndTime;
        /// <summary>
        /// Player's last known tournament position, or -1 before any tournament board has arrived;
        /// used to compute RankDiff and saved as a player pref when a tournament game starts.
        /// </summary>
        private int tournamentPosition = -1;
        /// <summary>
        /// Cached tournament board together with the time it was stored; it is shared by
        /// LoadTournamentLeaderboard and the trophy rank helpers.
        /// </summary>
        private SM_LEADERBOARD tournamentLeaderboard;
        private DateTime tournamentLeaderboardReceivedTime;
        public LeaderboardConfig GPGLeaderboardConfig;
        public LeaderboardConfig GCLeaderboardConfig;

        /// <summary>
        /// Chooses the Google Play Games config on Android and the Game Center config on every
        /// other platform; the same rule applies to the high-score id below.
        /// </summary>
        private string LongestLifeLeaderboardId
        {
            get { return RuntimePlatform.Android == Application.platform ? GPGLeaderboardConfig.LongestLifeLeaderboardId : GCLeaderboardConfig.LongestLifeLeaderboardId; }
        }

        private string HighestScoreLeaderboardId
        {
            get { return RuntimePlatform.Android == Application.platform ? GPGLeaderboardConfig.HighScoreLeaderboardId : GCLeaderboardConfig.HighScoreLeaderboardId; }
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Registers the [PacketListener] methods of this instance, so the On... handlers below
            // are invoked by the network layer and not called directly.
            Server.INSTANCE.RegisterPacketListeners(this);
        }

        public void UpdateHighestScore(long score)
        {
            // Sends the score to both the platform leaderboard and the Facebook score report.
            MonoSingleton<LoginService>.Instance.ReportLeaderboardScore(HighestScoreLeaderboardId, score);
            MonoSingleton<LoginService>.Instance.ReportFacebookConnectScore(score);
        }

        public void UpdateLongestLife(long lifeTimeInMs)
        {
            MonoSingleton<LoginService>.Instance.ReportLeaderboardScore(LongestLifeLeaderboardId, lifeTimeInMs);
        }

        [PacketListener]
        private void OnReceiveLeaderboardRewards(SM_LEADERBOARDS_REWARDS leaderboardsRewards)
        {
            Debug.LogFormat("Received {0} leaderboard reward templates", leaderboardsRewards.rewards.Length);
            // Stored for GetLeaderboardRewards; until this packet arrives the array stays null.
            leaderboardRewardInfos = leaderboardsRewards.rewards;
        }

        [PacketListener]
        private void OnReceivedLeaderboardInfo(SM_LEADERBOARD leaderboardData)
        {
            // rankingId is cast straight to the client enum, so the server's ranking ids and
            // ClientLeaderboardType values must line up.
            var currentLeaderboardType = (ClientLeaderboardType) leaderboardData.rankingId;
            var isTournament = (leaderboardData.groupId == TOURNAMENT_LEADERBOARD_GROUP_ID);

            Debug.LogFormat("==== OnReceivedLeaderboardInfo leaderid : {0}, type {1}, reset time {2} vs current time {3}", leaderboardData.periodId, currentLeaderboardType,
                DateUtil.GetDateTime(leaderboardData.resetTime), DateTime.Now);

            // Ranks are derived from array order (index 0 is rank 1), and stars are shown only on
            // tournament boards.
            for (var i = 0; i < leaderboardData.topPlayers.Length; i++)
            {
                leaderboardData.topPlayers[i].Rank = i + 1;
                leaderboardData.topPlayers[i].ShowStars = isTournament;
            }

            // The board is used while its reset time is still ahead. Trophy-group rankings 0 and 3
            // are always used, and rankingId 3 is what the locally built friends board carries.
            // Anything else is treated as a finished period and is shown in the offline reward
            // popup instead.
            if (DateTime.Now < DateUtil.GetDateTime(leaderboardData.resetTime) ||
                (leaderboardData.groupId == TROPHIES_LEADERBOARD_GROUP_ID && leaderboardData.rankingId == 0) ||
                (leaderboardData.groupId == TROPHIES_LEADERBOARD_GROUP_ID && leaderboardData.rankingId == 3))
            {
                // Only non-tournament boards update the active type and the per-type cache;
                // tournament data is kept in its own fields.
                if (!isTournament)
                {
                    this.activeLeaderboardType = currentLeaderboardType;
                    leaderboards[currentLeaderboardType] = leaderboardData;
                }

                if (isTournament)
                {
                    // RankDiff is the previous position minus the new one, so moving from 7 to 4
                    // gives +3; on the first tournament board (position -1) it is 0.
                    // currentPlayerPosition is used directly as an index into topPlayers.
                    leaderboardData.topPlayers[leaderboardData.currentPlayerPosition].RankDiff = tournamentPosition != -1 ? tournamentPosition - leaderboardData.currentPlayerPosition : 0;
                    tournamentPosition = leaderboardData.currentPlayerPosition;

                    // A fresh packet replaces the cached tournament board only when nothing is
                    // cached or the cached copy is at least 1.5 minutes old; otherwise the older
                    // board stays cached even though this packet is still delivered below.
                    if (tournamentLeaderboard == null || (DateTime.Now - tournamentLeaderboardReceivedTime).TotalMinutes >= TOURNAMENT_LEADERBOARD_EXPIRED_TIME)
                    {
                        tournamentLeaderboardReceivedTime = DateTime.Now;
                        tournamentLeaderboard = leaderboardData;
                        Debug.LogFormat("updated tournamentLeaderboard at {0}", tournamentLeaderboardReceivedTime);
                    }
                }

                OnLeaderboardLoaded(leaderboardData);
            }
            else
            {
                // The loaded events are not raised on this path, so the flag has to be cleared
                // here or later show requests would be refused.
                PopupController<OfflineRewardPopupController>.Instance.ShowLeaderboard(leaderboardData.topPlayers);
                this.loadingLeaderboard = false;
            }
        }

        [PacketListener]
        private void OnClanRankingReceived(SM_CLAN_RANKING packet)
        {
            Debug.LogFormat("[Leaderboard Service] Current Clan Points: {0}, Current Clan Position: {1}", packet.currentClanPoints, packet.currentClanPosition);
            // Clan ranks follow array order, in the same way as player ranks.
            for (int i = 0; i < packet.topClans.Length; i++)
            {
                packet.topClans[i].Rank = i + 1;
            }
            OnClanRankingLoaded(packet);
        }

        private void OnLeaderboardLoaded(SM_LEADERBOARD leaderboard)
        {
            // The controller is updated before the flag is cleared and the event is raised, so
            // subscribers such as RequestTournamentRankByTrophies see the new state.
            leaderboardController.UpdateLeaderboard(leaderboard);
            this.loadingLeaderboard = false;

            if (OnLeaderboardLoadedEvent != null)
            {
                OnLeaderboardLoadedEvent(leaderboard);
            }
        }

        private void OnClanRankingLoaded(SM_CLAN_RANKING packet)
        {
            leaderboardController.UpdateLeaderboard(packet);
            this.loadingLeaderboard = false;

            if (OnClanRankingLoadedEvent != null)
            {
                OnClanRankingLoadedEvent(packet);
            }
        }

        public void ShowTournamentLeaderboard()
        {
            TryShowLeaderboard(ClientLeaderboardType.TOURAMENT);
        }

        public void ShowActiveLeaderboard()
        {
            // Reopens the last board under the last filter; each Try method sets the filter it
            // stands for.
            switch (activeLeaderboardFilter)
            {
                case ClientLeaderboardFilter.Individual:
                    TryShowLeaderboard(this.activeLeaderboardType);
                    break;
                case ClientLeaderboardFilter.Clan:
                    TryShowClanRanking(this.activeLeaderboardType);
                    break;
            }
        }

        public bool TryShowLeaderboard(ClientLeaderboardType clientLeaderboardType)
        {
            Debug.LogFormat("[Leaderboard Service] Try Show Leaderboard. (Type: {0})", clientLeaderboardType);
            this.activeLeaderboardFilter = ClientLeaderboardFilter.Individual;
            var success = true;

            // The controller enters its loading state even when the request below is refused
            // because another load is pending.
            this.leaderboardController.LoadingLeaderboard();
            if (!this.loadingLeaderboard)
            {
                this.loadingLeaderboard = true;
                if (clientLeaderboardType == ClientLeaderboardType.TOURAMENT)
                {
                    LoadTournamentLeaderboard();
                }
                else if (clientLeaderboardType == ClientLeaderboardType.FRIENDS)
                {
                    LoadFriendsLeaderboard();
                }
                else if (HasOutdatedLeaderboard(clientLeaderboardType))
                {
                    // periodId -1 asks for the lifetime period of a trophy-group (0) board whose
                    // ranking id matches the client type.
                    Server.INSTANCE.SendPacket(new CM_REQUEST_LEADERBOARD
                    {
                        groupId = 0,
                        rankingId = (sbyte) clientLeaderboardType,
                        periodId = -1, // -> Lifetime
                        type = LeaderboardType.GLOBAL
                    });
                }
                else
                {
                    Debug.Log("Leaderboard Up to date: " + clientLeaderboardType);
                    // The cached packet is replayed through the normal receive path, so ranks are
                    // numbered again and the flag is cleared by OnLeaderboardLoaded.
                    OnReceivedLeaderboardInfo(leaderboards[clientLeaderboardType]);
                }
            }
            else
            {
                Debug.Log("Ignoring to load leaderboard " + clientLeaderboardType + " since I'm currently loading another leaderboard!");
                success = false;
            }
            return success;
        }

        public void TryShowClanRanking(ClientLeaderboardType clientLeaderboardType)
        {
            Debug.Log("[Leaderboard Service] Try Show Clan Ranking.");
            this.activeLeaderboardFilter = ClientLeaderboardFilter.Clan;
            var success = true;

            // Same busy rule as TryShowLeaderboard: the request is sent only when no other load is
            // pending, and the flag is cleared by OnClanRankingLoaded.
            this.leaderboardController.LoadingLeaderboard();
            if (!this.loadingLeaderboard)
            {
                this.loadingLeaderboard = true;
                Server.INSTANCE.SendPacket(new CM_REQUEST_CLAN_RANKINGS
                {
                    rankingId = (sbyte)clientLeaderboardType,
                });
            }
        }

        private void LoadTournamentLeaderboard()
        {
            // RegisteredForTournament is set from SM_TOURNAMENT_INFO; if the player is not
            // registered, a registration prompt is shown and no request is made.
            if (GameDataContainer.PlayerData.RegisteredForTournament)
            {
                // A cached board under 1.5 minutes old is delivered straight through
                // OnLeaderboardLoaded, without being numbered again or updating RankDiff.
                if (tournamentLeaderboard != null && (DateTime.Now - tournamentLeaderboardReceivedTime).TotalMinutes < TOURNAMENT_LEADERBOARD_EXPIRED_TIME)
                {
                    OnLeaderboardLoaded(tournamentLeaderboard);
                }
                else
                {
                    Server.INSTANCE.SendPacket(new CM_REQUEST_LEADERBOARD
                    {
                        groupId = TOURNAMENT_LEADERBOARD_GROUP_ID,
                        rankingId = 0,
                        periodId = -1 // -> Lifetime
                    });
                }
            }
            else
            {
                leaderboardController.ShowRegisterForTournament();
                // No packet will arrive on this path, so the busy flag is released here.
                this.loadingLeaderboard = false;
            }
        }

        private void LoadFriendsLeaderboard()
        {
            // The friends list is copied so that adding the local player and sorting leave
            // FriendService's list untouched.
            var friends = new List<FriendData>(Singleton<FriendService>.Instance.GetFriends());
            //Add Player to List
            friends.Add(new FriendData()
            {
                Name = GameDataContainer.PlayerData.Name,
                PlayerId = GameDataContainer.PlayerData.PlayerId,
                Trophies = GameDataContainer.PlayerData.PlayerStats.trophies
            });
            //Sort them
            friends.Sort(topRankedFriendComparer);
            //Convert List
            var friendData = new LeaderboardEntry[friends.Count];
            for (int i = 0; i < friends.Count; i++)
            {
                var friend = friends[i];
                friendData[i] = new LeaderboardEntry()
                {
                    displayName = friend.Name,
                    playerId = friend.PlayerId,
                    points = friend.Trophies
                };
            }
            //Send
            OnReceivedLeaderboardInfo(new SM_LEADERBOARD()
            {
                topPlayers = friendData,
                rankingId = 3
            });
        }

        private bool HasOutdatedLeaderboard(ClientLeaderboardType clientLeaderboardType)
        {
            SM_LEADERBOARD leaderboardPacket;
            // Outdated means never received, or its refreshTime has already passed.
            return !leaderboards.TryGetValue(clientLeaderboardType, out leaderboardPacket) ||
                   DateUtil.GetDateTime(leaderboardPacket.refreshTime) < DateTime.Now;
        }

        public void RegisterLeaderboardView(ILobbyLeaderboardView view)
        {
            leaderboardController.RegisterView(view);
        }

        /// <summary>
        /// Sends a raw request with caller-chosen ids; the reply comes back through
        /// OnReceivedLeaderboardInfo like any other board.
        /// </summary>
        public void RequestLeaderboard(int leaderboardId, int rankingId, int groupId)
        {
            Server.INSTANCE.SendPacket(new CM_REQUEST_LEADERBOARD
            {
                periodId = leaderboardId,
                rankingId = (sbyte) rankingId,
                groupId = (sbyte) groupId
            });
        }

        [Obsolete]
        public void TryShowLeaderboard()
        {
            // When the user is not signed in, it starts a social login and subscribes itself to
            // the connect event, so it runs again after connecting; once authenticated, that
            // subscription is removed.
            if (UnityEngine.Social.localUser.authenticated)
            {
                Singleton<AnalyticsService>.Instance.SendEvent(AnalyticEvent.VIEW_LEADERBOARD);
                MonoSingleton<LoginService>.Instance.ShowSocialLeaderboard(HighestScoreLeaderboardId);

                MonoSingleton<LoginService>.Instance.OnConnectedToSocialNetwork -= TryShowLeaderboard;
            }
            else
            {
                MonoSingleton<LoginService>.Instance.LoginToSocialPlatform();
                MonoSingleton<LoginService>.Instance.OnConnectedToSocialNetwork += TryShowLeaderboard;
            }
        }

        public LeaderboardRewardInfo[] GetLeaderboardRewards(ClientLeaderboardType activeLeaderboard, sbyte tier = 0)
        {
            // Tournament rewards are filtered to group 1, ranking type 0 and the given tier. All
            // other types take group 0 rewards whose rankingType equals the enum value, with no
            // tier filter.
            return activeLeaderboard == ClientLeaderboardType.TOURAMENT ? leaderboardRewardInfos.Where(l => l.groupId == TOURNAMENT_LEADERBOARD_GROUP_ID && l.rankingType == 0 && l.tier == tier).ToArray() : leaderboardRewardInfos.Where(l => l.groupId == TROPHIES_LEADERBOARD_GROUP_ID && l.rankingType == (sbyte) activeLeaderboard).ToArray();
        }

        public void RegisterForTournament()
        {
            Debug.Log("Sending Registration for tournament");
            // Registration is sent as the same tournament-board request that
            // LoadTournamentLeaderboard makes: group 1, ranking 0, lifetime period.
            Server.INSTANCE.SendPacket(new CM_REQUEST_LEADERBOARD
            {
                groupId = TOURNAMENT_LEADERBOARD_GROUP_ID,
                periodId = -1,
                rankingId = 0
            });
            MonoSingleton<ConfigService>.Instance.AddCount(ConfigNames.TOURNAMENT_REGISTER_COUNT);
            Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.REGISTER_TOURNAMENT);
        }

        public void OnBattleClicked(sbyte fishId, bool isFishOnCooldown)
        {
            Singleton<LoadingController>.Instance.StartLoading();
            // The tournament mode and region prefs are stored before the fish selection and the
            // play request are sent, and the fish is selected before the play request.
            MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.BATTLE_TOURAMENT_MODE, true);
            MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.BATTLE_REGION_ID, -1);
            Server.INSTANCE.SendPacket(new CM_SELECT_FISH { fishId = fishId });
            Server.INSTANCE.SendPacket(new CM_PLAY_TOURNAMENT
            {
                alwaysMove = MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.DEFAULT_ALWAYS_MOVE),
                isJoystick = MonoSingleton<ConfigService>.Instance.GetConfigEnum<MovementType>(ConfigNames.DEFAULT_CONTROLS) == MovementType.JOYSTICK,
                payWithTicket = isFishOnCooldown
            });
            Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.PLAY_TOURNAMENT_GAME, isFishOnCooldown);

            // Saves the position from before this game, which is -1 if no tournament board has
            // been received.
            MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.TOURNAMENT_LAST_RANKING, tournamentPosition);
        }

        #region handle tournament info and errors

        [PacketListener]
        private void OnReceivedPlayTournamentFailed(SM_PLAY_TOURNAMENT_FAILED packet)
        {
            var popup = PopupController<GenericPopupController>.Instance;
            var title = LanguageManager.Instance.GetTextValue(TOURNAMENT_FAILED_TITLE_KEY);
            var msg = LanguageManager.Instance.GetTextValue(TOURNAMENT_FAILED_MSG_KEY);
            // Closing the failure popup cancels the loading screen that OnBattleClicked started.
            Action callback = Singleton<LoadingController>.Instance.CancelLoading;
            popup.ShowMessage(title, msg, string.Empty, callback);
        }

        [PacketListener]
        private void OnReceiveTournamentInfo(SM_TOURNAMENT_INFO tournyInfo)
        {
            Debug.LogFormat("Rec tourny info! reg={0}, matching={1}", tournyInfo.registered, tournyInfo.matchingServerFailure);
            // Sets the registration flag read by LoadTournamentLeaderboard and the season end read
            // by DailyRemainingSeconds.
            GameDataContainer.PlayerData.RegisteredForTournament = tournyInfo.registered;
            SeasonEndTime = DateUtil.GetDateTime(tournyInfo.tournamentSeasonEndTimestamp);
            GameDataContainer.PlayerData.TotalStarsCollected = tournyInfo.awards;
        }

        #endregion

        #region tournament statistics request

        public void UpdatePlayerTournamentRankByTrophies(int trophies)
        {
            if (tournamentLeaderboard != null)
            {
                // Writes the new value to the local player's points, then sorts the whole board by
                // Trophy in descending order and numbers the ranks from 1 again.
                var player = tournamentLeaderboard.topPlayers.FirstOrDefault(entry => entry.IsMyPlayer);
                if (player != null)
                    player.points = trophies;
                Array.Sort(tournamentLeaderboard.topPlayers, (a, b) => b.Trophy.CompareTo(a.Trophy));
                for (int i = 0; i < tournamentLeaderboard.topPlayers.Length; i++)
                {
                    tournamentLeaderboard.topPlayers[i].Rank = i + 1;
                }
            }
        }

        public void RequestTournamentRankByTrophies(int trophies, Action<int> callback)
        {
            if (tournamentLeaderboard != null)
            {
                // Returns the rank of the first entry with fewer trophies, which is the slot the
                // player would take if the board is in descending order. For example, with 120
                // trophies on a board of 200, 150 and 100, the 100 entry gives rank 3; if no entry
                // is lower, the board length is returned.
                var closest = tournamentLeaderboard.topPlayers.FirstOrDefault(top => trophies > top.Trophy);
                if (callback != null)
                    callback(closest != null ? closest.Rank : tournamentLeaderboard.topPlayers.Length);
            }
            else
            {
                // The handler removes itself before retrying, so it runs once. The retry then
                // finds the tournament board in the cache that OnReceivedLeaderboardInfo filled.
                Action<SM_LEADERBOARD> onLeaderboardLoaded = null;
                onLeaderboardLoaded = (leaderboardData) =>
                {
                    OnLeaderboardLoadedEvent -= onLeaderboardLoaded;
                    RequestTournamentRankByTrophies(trophies, callback);
                };
                OnLeaderboardLoadedEvent += onLeaderboardLoaded;
                LoadTournamentLeaderboard();
            }
        }

        private static readonly TopRankedFriendComparer topRankedFriendComparer = new TopRankedFriendComparer();

        private class TopRankedFriendComparer : IComparer<FriendData>
        {
            /// <summary>
            /// Subtraction gives a descending order: with x at 50 and y at 80, the result is 30, so
            /// x sorts after y.
            /// </summary>
            public int Compare(FriendData x, FriendData y)
            {
                //Descending Order
                return y.Trophies - x.Trophies;
            }
        }

        #endregion
    }
}
