/*
 * Bridges the bottom bar's button states and the lobby's page types in both directions. It
 * republishes each bar state change as a PageType, turns page requests from elsewhere into the
 * matching tap on the bar, and chooses the bar's visual state for a page.
 */
using System;
using UnityEngine;

using Calleza.Enums;

using EatMe.Lobby;

public class LobbyBottomButtonGroupController : MonoBehaviour
{
    public ControllerLobbyBottomBar bottomBarAnimation;

    public event Action<PageType> OnClickedEvent;

    private void Awake()
    {
        bottomBarAnimation.OnStateChangedEvent += OnClickedButton;
    }

    private void OnClickedButton(LobbyBottomButtonState state)
    {
        // The cast keeps the numeric value, so it relies on LobbyBottomButtonState and PageType
        // having the same values for matching members.
        if(OnClickedEvent != null) OnClickedEvent((PageType)state);
    }

    public void ChangePageFromOutside(PageType state)
    {
        // Goes through the tap methods, so a page change from outside raises the same state event
        // and side effects as a real tap; page types not listed do nothing.
        switch(state)
        {
            case PageType.NONE:
                bottomBarAnimation.Hide();
                break;
            case PageType.FISHES:
                bottomBarAnimation.OnFishesTapped();
                break;
            case PageType.FRIENDS:
                bottomBarAnimation.OnFriendsTapped();
                break;
            case PageType.SHOP:
                bottomBarAnimation.OnShopTapped();
                break;
            case PageType.BATTLE:
                bottomBarAnimation.OnStartPlayTapped();
                break;
            case PageType.LEADERBOARD:
                bottomBarAnimation.OnTrophyTapped();
                break;
            case PageType.TOURNAMENT:
                bottomBarAnimation.OnTournamentTapped();
                break;
            case PageType.CLANS:
                bottomBarAnimation.OnClanTapped();
                break;
            case PageType.CHALLENGE:
                bottomBarAnimation.OnChallengeTapped();
                break;
        }
    }

    public void SetBottomBarState(PageType state)
    {
        // The fishes and shop pages slide the bar away as Hide; every other page keeps the same
        // value as a bar state through the numeric cast.
        bottomBarAnimation.SetBottomBarState(state == PageType.FISHES || state == PageType.SHOP ? LobbyBottomButtonState.Hide : (LobbyBottomButtonState)state);
    }
}
