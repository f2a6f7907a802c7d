
/*
 * Popup controller for a final-standing leaderboard. The view's close event hides it, and any
 * row's profile request goes to ProfileService with the player id.
 */
using BranoVex.Network;
using EatMe.Analytics;
using EatMe.Popup;
using EatMe.Trophy;

using BranoVex.Util;
using SmartLocalization;

namespace EatMe.Leaderboard
{
    public class LobbyLeaderboardFinalStandingPopupController : PopupViewController<LobbyLeaderboardFinalStandingPopupController, LobbyLeaderboardFinalStandingPopupView>
    {
        protected override void Awake()
        {
            base.Awake();
            View.OnCloseClickedEvent += Hide;
            View.OnRequestProfilePopupEvent += OnRequestProfilePopup;
        }

        public void ShowLeaderboard(ITrophyLeadboardPlayerData[] items)
        {
            // Rows are filled before Show, so the popup opens already populated.
            View.ShowLeaderboard(items);
            Show();
        }

        protected void OnRequestProfilePopup(long playerId)
        {
            Singleton<EatMe.Profile.ProfileService>.Instance.RequestProfilePopupInfo(playerId, true);
        }
    }
}
