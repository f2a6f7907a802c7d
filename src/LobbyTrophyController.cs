using BranoVex.Util;
using Calleza.Enums;
using EatMe.GameState;
using EatMe.Scripts.Util;
using EatMe.Leaderboard;
using EatMe.UI;
using UnityEngine;

/// <summary>
/// The leaderboard page of the lobby. It hands its board view to LeaderboardService once, shows
/// the board last chosen when the page is shown, and the tournament board when the tournament
/// button leads here.
/// </summary>
public class LobbyTrophyController : LobbyPage, ILobbyPageController
{
    public LobbyLeaderboardView leaderboardView;

    private bool IsPageShowing;

    #region ILobbyPageController properties

    public Transform ViewTransform { get { return transform; } }

    public PageType pageType { get { return PageType.LEADERBOARD; } }

    #endregion

    protected override void Awake()
    {
        base.Awake();
        Singleton<LeaderboardService>.Instance.RegisterLeaderboardView(leaderboardView);
        MonoSingleton<ServiceBackButton>.Instance.OnAndroidBackButtonClickedEvent += OnAndroidBackButtonClicked;
    }

    public override void ShowPage(bool flag)
    {
        base.ShowPage(flag);
        IsPageShowing = flag;

        if (flag)
        {
            Singleton<LeaderboardService>.Instance.ShowActiveLeaderboard();
        }
    }

    /// <summary>
    /// The tournament has no page of its own: LobbyPagesController hides this page for it like any
    /// other, then calls this to show it with the tournament board.
    /// </summary>
    public void ShowTouramentPage()
    {
        base.ShowPage(true);
        IsPageShowing = true;
        Singleton<LeaderboardService>.Instance.ShowTournamentLeaderboard();
    }

    public void EnableScrollRect(bool flag)
    {
        leaderboardView.SetScrollRectEnable(flag);
    }

    private void OnAndroidBackButtonClicked()
    {
        if (Singleton<GameStateService>.Instance.CurrentState == GameState.LOBBY && IsPageShowing)
        {
            MonoSingleton<ServiceBackButton>.Instance.OnRequestExit();
        }
    }
}
