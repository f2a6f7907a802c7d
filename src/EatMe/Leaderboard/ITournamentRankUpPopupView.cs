/*
 * View contract that shows a move from one tier and star count to another, and reports a close
 * request through an event.
 */
using EatMe.GameData;
using BranoVex.Util;
using System;

namespace EatMe.Leaderboard
{
    public interface ITournamentRankUpPopupView : IView
    {
        void Show(TournamentTier startTier, TournamentTier endTier, int startStars, int endStars);
        event Action OnRequestCloseEvent;
    }
}
