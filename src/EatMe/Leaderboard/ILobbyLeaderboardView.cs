/*
 * Contract for the lobby leaderboard view. Unlike the other view interfaces here, it does not
 * extend IView. Callers push rankings, prizes, friend states, tournament panels, timers and
 * tooltips into it. It reports tab switches, tournament joins, battles, clan or individual toggles
 * and profile requests through events.
 */
using System;
using Calleza.Packets;
using EatMe.Trophy;
using EatMe.GameData;
using EatMe.FishCollection;

namespace EatMe.Leaderboard
{
    public interface ILobbyLeaderboardView
    {
        event Action OnGlobalClickedEvent;
        event Action OnFriendClickedEvent;
        event Action OnWeeklyClickedEvent;
        event Action OnDailyClickedEvent;
        event Action OnTogglePrizeViewClickedEvent;
        /// <summary>
        /// Carries a long value with the profile request. The other payload events carry an sbyte.
        /// </summary>
        event Action<long> OnRequestOpenProfileEvent;
        event Action OnJoinTouramentClickedEvent;
        event Action<sbyte> OnBattleClickedEvent;
        event Action<sbyte> OnBattleNowClickedEvent;
        event Action ClansButtonClicked;
        event Action IndividualsButtonClicked;
        event Action OnAddMoreFriendsClickedEvent;

        /// <summary>
        /// Rankings and prizes are keyed by ClientLeaderboardType, so a single method serves every
        /// board type.
        /// </summary>
        void UpdateLeaderboards(ClientLeaderboardType type, ITrophyLeadboardPlayerData[] leaderboardRankItems);
        void UpdateRewardPrize(ClientLeaderboardType type, LeaderboardRewardInfo[] rewardItems);
        void SetLeaderboardHasRewards(bool interactable);
        void SetResetTimerVisible(bool visible);
        /// <summary>
        /// Takes the current and requested friend counts together with the FishBowlTemplate rewards
        /// shown for that state.
        /// </summary>
        void UpdateFriendsNotEnoughView(int friendCount, int requestFriends, FishBowlTemplate[] rewards);
        void UpdateFriendsInactiveView(LobbyLeaderboardFriendsItem[] friendItems);
        /// <summary>
        /// Countdowns here take whole seconds as int, while UpdateTouramentTopbar takes its time as
        /// a double.
        /// </summary>
        void UpdateResetTimeLeftCounter(int timeLeftInSec);
        void UpdateJoinTouramentView(int timeRemainInSec, FishBowlTemplate[] rewards);
        /// <summary>
        /// Takes the tier, star count, selected fish id and the available FishSet array in a single
        /// call.
        /// </summary>
        void UpdateTouramentFishPanelView(TournamentTier tierType, int star, sbyte selectedFishId, FishSet[] fishSets);
        void UpdateTouramentTopbar(int trophy, int ticket, int ticketMax, double sec);
        void SetScrollRectEnable(bool flag);
        void LoadingLeaderboard();
        void ShowLobby(bool flag);
        void ShowJoinAgainTooltip();
        void ShowTicketTooltip();
    }
}
