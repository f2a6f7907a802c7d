/*
 * Opens the tournament rank-up popup, passing the view the tier before and after the win, the
 * stars held within the old tier, and the current total; closing the view hides the popup.
 */
using EatMe.Scripts.GameData;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.Leaderboard
{
    public class TournamentRankUpPopupController : PopupViewController<TournamentRankUpPopupController, ITournamentRankUpPopupView>
    {
        protected override void Awake()
        {
            base.Awake();
            View.OnRequestCloseEvent += Hide;
        }

        public void Show(int starsWon)
        {
            // The pre-win count is floored at 0, and its remainder by 5 is its position within a
            // tier. For example, StarCount 7 and starsWon 3 give 4, so the view starts from 4
            // stars.
            int originalStars = Mathf.Max(GameDataContainer.PlayerData.StarCount - starsWon,0);
            View.Show(GameDataContainer.PlayerData.CalculateTier(originalStars), GameDataContainer.PlayerData.TournamentTier, originalStars % 5, GameDataContainer.PlayerData.StarCount);
            QueueShow();
        }
    }
}
