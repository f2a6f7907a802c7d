/*
 * Connects a lobby leaderboard view to LeaderboardService. Button events from the view become
 * requests to the service, and leaderboard or clan ranking packets from the server are pushed back
 * into the view. RegisterView must be called first, because it subscribes the handlers and starts
 * a per-second coroutine; until then the loading and update methods ignore calls. The controller
 * keeps the active board, the individual or clan filter, whether rewards are shown, and a
 * countdown in seconds to the next reset, which the coroutine decrements.
 */
using System;
using EatMe.Config;
using EatMe.FishCollection;
using EatMe.Leaderboard;
using EatMe.Lobby;
using EatMe.Profile;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Trophy;
using EatMe.Util;
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Util;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Util.TaskManager;
using UnityEngine;
using Debug = BranoVex.Util.Debug;

namespace EatMe.Leaderboard
{
    public class LeaderboardController
    {
        private ILobbyLeaderboardView view;
        /// <summary>
        /// Seconds until the shown board resets. Packets set it, the coroutine counts it down once
        /// a second, and 0 or less stops the countdown.
        /// </summary>
        private int timeLeftToResetWeeklyLeaderboard;

        private bool isShowingRewards;

        /// <summary>
        /// The board shown last, reused when the filter is switched or the rewards view is toggled.
        /// </summary>
        private ClientLeaderboardType activeLeaderboard;
        /// <summary>
        /// Holds the enum's default value until a filter button is clicked; the period handlers act
        /// only on Individual and Clan.
        /// </summary>
        private ClientLeaderboardFilter currentFilter;

        #region Registration / Internal Methods

        internal void RegisterView(ILobbyLeaderboardView view)
        {
            this.view = view;
            view.OnFriendClickedEvent += OnFriendClicked;
            view.OnGlobalClickedEvent += OnGlobalClicked;
            view.OnWeeklyClickedEvent += OnWeeklyClicked;
            view.OnDailyClickedEvent += OnDailyClicked;
            view.IndividualsButtonClicked += OnIndividualsButtonClicked;
            view.ClansButtonClicked += OnClansButtonClicked;
            // Tournament and battle buttons go straight to the service; the two battle events
            // differ only in the flag they pass.
            view.OnJoinTouramentClickedEvent += Singleton<LeaderboardService>.Instance.RegisterForTournament;
            view.OnBattleNowClickedEvent += delegate (sbyte fishId) { Singleton<LeaderboardService>.Instance.OnBattleClicked(fishId, true); };
            view.OnBattleClickedEvent += delegate (sbyte fishId) { Singleton<LeaderboardService>.Instance.OnBattleClicked(fishId, false); };
            view.OnRequestOpenProfileEvent += OnRequestViewProfile;
            view.OnTogglePrizeViewClickedEvent += OnToggleRewardView;

            // The loop never ends, so each call to RegisterView starts another loop that
            // decrements the same field.
            MonoSingleton<UnityTaskManager>.Instance.StartCoroutine(UpdateTimeLeftOnWeeklyLeaderboardReset());
            Singleton<LobbyService>.Instance.OnShowLobbyEvent += OnShowLobby;
        }
        #endregion

        #region View Controller Logic
        private void OnFriendClicked()
        {
            Singleton<LeaderboardService>.Instance.TryShowLeaderboard(ClientLeaderboardType.FRIENDS);
        }
        /// <summary>
        /// The period handlers send individual or clan requests according to currentFilter; any
        /// other filter value does nothing.
        /// </summary>
        private void OnGlobalClicked()
        {
            const ClientLeaderboardType requestedLeaderboard = ClientLeaderboardType.TOTAL;
            switch (currentFilter)
            {
                case ClientLeaderboardFilter.Individual:
                    Singleton<LeaderboardService>.Instance.TryShowLeaderboard(requestedLeaderboard);
                    break;
                case ClientLeaderboardFilter.Clan:
                    Singleton<LeaderboardService>.Instance.TryShowClanRanking(requestedLeaderboard);
                    break;
            }
        }
        private void OnWeeklyClicked()
        {
            const ClientLeaderboardType requestedLeaderboard = ClientLeaderboardType.WEEKLY;
            switch (currentFilter)
            {
                case ClientLeaderboardFilter.Individual:
                    Singleton<LeaderboardService>.Instance.TryShowLeaderboard(requestedLeaderboard);
                    break;
                case ClientLeaderboardFilter.Clan:
                    Singleton<LeaderboardService>.Instance.TryShowClanRanking(requestedLeaderboard);
                    break;
            }
        }
        private void OnDailyClicked()
        {
            const ClientLeaderboardType requestedLeaderboard = ClientLeaderboardType.DAILY;
            switch (currentFilter)
            {
                case ClientLeaderboardFilter.Individual:
                    Singleton<LeaderboardService>.Instance.TryShowLeaderboard(requestedLeaderboard);
                    break;
                case ClientLeaderboardFilter.Clan:
                    Singleton<LeaderboardService>.Instance.TryShowClanRanking(requestedLeaderboard);
                    break;
            }
        }

        /// <summary>
        /// Switching the filter reloads the board that is already active, under the new filter.
        /// </summary>
        private void OnIndividualsButtonClicked()
        {
            currentFilter = ClientLeaderboardFilter.Individual;
            Singleton<LeaderboardService>.Instance.TryShowLeaderboard(activeLeaderboard);
        }

        private void OnClansButtonClicked()
        {
            currentFilter = ClientLeaderboardFilter.Clan;
            Singleton<LeaderboardService>.Instance.TryShowClanRanking(activeLeaderboard);
        }

        private void OnShowLobby(bool flag)
        {
            view.ShowLobby(flag);
        }

        /// <summary>
        /// Toggles between the ranking list and the reward table; leaving the rewards view requests
        /// the board again rather than restoring a cached list.
        /// </summary>
        private void OnToggleRewardView()
        {
            if (isShowingRewards)
            {
                isShowingRewards = false;
                Singleton<LeaderboardService>.Instance.TryShowLeaderboard(activeLeaderboard);
            }
            else
            {
                isShowingRewards = true;
                // Here the player's tournament tier is passed for every board type, whereas
                // UpdateLeaderboard passes 0 for non-tournament boards.
                var prizes = Singleton<LeaderboardService>.Instance.GetLeaderboardRewards(activeLeaderboard,
                    (sbyte)GameDataContainer.PlayerData.TournamentTier);
                view.UpdateRewardPrize(activeLeaderboard, prizes);
            }
        }

        private void OnRequestViewProfile(long playerId)
        {
            Singleton<ProfileService>.Instance.RequestProfilePopupInfo(playerId, true);
        }

        #endregion

        public void LoadingLeaderboard()
        {
            if (view != null)
                view.LoadingLeaderboard();
        }

        public void UpdateLeaderboard(SM_LEADERBOARD leaderboardData)
        {
            if (view != null)
            {
                var groupId = (LeaderboardGroup)leaderboardData.groupId;
                // Group 0 means rankingId names the ranking. The tournament group is the tournament board.
                activeLeaderboard = (ClientLeaderboardType)(groupId == 0 ? leaderboardData.rankingId : (int) ClientLeaderboardType.TOURAMENT);
                view.UpdateLeaderboards(
                    activeLeaderboard,
                    leaderboardData.topPlayers);
                // Rewards depend on tier only for the tournament; every other board is looked up
                // with tier 0.
                sbyte tier = activeLeaderboard == ClientLeaderboardType.TOURAMENT
                    ? (sbyte)GameDataContainer.PlayerData.TournamentTier
                    : (sbyte)0;
                var leaderboards = Singleton<LeaderboardService>.Instance.GetLeaderboardRewards(activeLeaderboard, tier);
                // The rewards button shows only when rewards exist, and for the tournament only if
                // the player is registered.
                view.SetLeaderboardHasRewards(leaderboards.Length > 0 && !(activeLeaderboard == ClientLeaderboardType.TOURAMENT && !GameDataContainer.PlayerData.RegisteredForTournament));
                view.SetResetTimerVisible(leaderboardData.resetTime > 0);
                // A new board always puts the view back on the ranking list, so the next toggle
                // opens rewards.
                isShowingRewards = false;

                if (activeLeaderboard == ClientLeaderboardType.TOURAMENT)
                {
                    // Remaining season time is measured against local DateTime.Now, while the
                    // reset countdown below uses server time.
                    view.UpdateTouramentTopbar((int)leaderboardData.currentPlayerPoints, GameDataContainer.PlayerData.TicketCount, MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.MAX_TICKET_COUNT), (Singleton<LeaderboardService>.Instance.SeasonEndTime - DateTime.Now).TotalSeconds);
                    view.UpdateTouramentFishPanelView(GameDataContainer.PlayerData.TournamentTier, GameDataContainer.PlayerData.StarCount, Singleton<FishCollectionService>.Instance.SelectedFishSet.FishId, Singleton<FishCollectionService>.Instance.GetAllFishSets());
                }

                if (leaderboardData.resetTime > 0)
                {
                    // resetTime is milliseconds since the Unix epoch, compared with ServerTime.
                    // Example: a reset 90,000 ms after server time gives 90 seconds. A reset
                    // already passed gives a negative value, which the coroutine never counts
                    // down.
                    var resetDateTime = new DateTime(1970, 1, 1).AddMilliseconds(leaderboardData.resetTime);
                    var serverTime = Server.INSTANCE.ServerTime;
                    Debug.LogFormat("ResetTime : {0}, ServerTime : {1}", resetDateTime, serverTime);
                    timeLeftToResetWeeklyLeaderboard = (int)((resetDateTime - serverTime).TotalSeconds);
                    view.UpdateResetTimeLeftCounter(timeLeftToResetWeeklyLeaderboard);
                }
                else
                {
                    // Zero keeps the coroutine from ticking a leftover countdown from an earlier
                    // board.
                    timeLeftToResetWeeklyLeaderboard = 0;
                }
            }
        }

        /// <summary>
        /// Clan rankings take rankingId directly and have no tournament group, reward lookup or
        /// tournament panels; isShowingRewards is left unchanged here.
        /// </summary>
        public void UpdateLeaderboard(SM_CLAN_RANKING packet)
        {
            if (view != null)
            {
                activeLeaderboard = (ClientLeaderboardType)packet.rankingId;
                view.UpdateLeaderboards(
                    activeLeaderboard,
                    packet.topClans);
                view.SetResetTimerVisible(packet.resetTime > 0);

                if (packet.resetTime > 0)
                {
                    var resetDateTime = new DateTime(1970, 1, 1).AddMilliseconds(packet.resetTime);
                    var serverTime = Server.INSTANCE.ServerTime;
                    Debug.LogFormat("ResetTime : {0}, ServerTime : {1}", resetDateTime, serverTime);
                    timeLeftToResetWeeklyLeaderboard = (int)((resetDateTime - serverTime).TotalSeconds);
                    view.UpdateResetTimeLeftCounter(timeLeftToResetWeeklyLeaderboard);
                }
                else
                {
                    timeLeftToResetWeeklyLeaderboard = 0;
                }
            }
        }

        private IEnumerator UpdateTimeLeftOnWeeklyLeaderboardReset()
        {
            while (true)
            {
                // The wait comes before the check, so the first decrement lands one second after a
                // reset time is set.
                yield return new WaitForSeconds(1);
                if (timeLeftToResetWeeklyLeaderboard > 0)
                {
                    // The pre-decrement sends the new value: 90 shows as 89 after one second, and
                    // after 0 is shown the count stops.
                    view.UpdateResetTimeLeftCounter(--timeLeftToResetWeeklyLeaderboard);
                }
            }
            // ReSharper disable once IteratorNeverReturns
        }

        /// <summary>
        /// Prepares the view for a player not yet registered: the join panel with the daily time
        /// left and at most the first three tournament rewards, a top bar with zero points, and the
        /// rewards button hidden.
        /// </summary>
        public void ShowRegisterForTournament()
        {
            Debug.Log("ShowRegisterForTournament");
            Debug.LogFormat("Season Remaining Seconds: {0}, Daily Remaining Seconds: {1}", (Singleton<LeaderboardService>.Instance.SeasonEndTime - DateTime.Now).TotalSeconds, Singleton<LeaderboardService>.Instance.DailyRemainingSeconds);
            view.UpdateJoinTouramentView(Singleton<LeaderboardService>.Instance.DailyRemainingSeconds,
                Singleton<LeaderboardService>.Instance.GetLeaderboardRewards(ClientLeaderboardType.TOURAMENT, (sbyte)GameDataContainer.PlayerData.TournamentTier).Select(f => f.reward).Take(3).ToArray());
            view.UpdateTouramentTopbar(0, GameDataContainer.PlayerData.TicketCount, MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.MAX_TICKET_COUNT), (Singleton<LeaderboardService>.Instance.SeasonEndTime - DateTime.Now).TotalSeconds);
            view.SetLeaderboardHasRewards(false);
            // The join-again tooltip shows only while the TOURNAMENT_JOIN_AGAIN_TOOLTIP config
            // flag is false and TOURNAMENT_REGISTER_COUNT is above zero.
            if (!MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TOURNAMENT_JOIN_AGAIN_TOOLTIP) && MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.TOURNAMENT_REGISTER_COUNT) > 0)
                view.ShowJoinAgainTooltip();
        }
    }
}
