/*
 * Drives the lobby's bottom navigation bar. It wires each tab button's click to a state change,
 * locks tabs until the player has played enough battles, and routes service events into badge and
 * notification updates. A tap goes from the button view's click event to ChangeState. ChangeState
 * stores the state, raises OnStateChangedEvent for listeners such as the notification view, and
 * then runs per-tab side effects. Moving the bar and highlighting the active button happen
 * separately, in SetBottomBarState. stateCurrent is shared by ChangeState and the shop and
 * challenge badge handlers, which keep a tab's badge hidden while that tab is the current state.
 */
using System;
using UnityEngine;
using Debug = UnityEngine.Debug;

using EatMe.Gifting;
using EatMe.Analytics;
using EatMe.Clans;
using EatMe.FriendList;
using EatMe.GameData;
using EatMe.GameState;
using EatMe.Shop;
using EatMe.Tutorial;
using EatMe.UI.Lobby_2_0;
using BranoVex.Util;
using Calleza.Enums;

using EatMe.Lobby;
using EatMe.Scripts.Util;
using EatMe.Scripts.GameData;
using EatMe.Config;
using SmartLocalization;
using BranoVex.InAppPurchase;

public class ControllerLobbyBottomBar : MonoSingleton<ControllerLobbyBottomBar>
{
    public LobbyBottomButtonView buttonShop;
    public LobbyBottomButtonView buttonTournament;
    public LobbyBottomButtonView buttonStartPlay;
    public LobbyBottomButtonView buttonFriends;
    public LobbyBottomButtonView buttonTrophy;
    public LobbyBottomButtonView buttonClans;
    public LobbyBottomButtonView buttonChallenge;

    private LobbyBottomButtonState stateCurrent;
    private ILobbyBottomBarNotificationView bottomBarNotificationView;

    public event Action<LobbyBottomButtonState> OnStateChangedEvent;

    /// <summary>
    /// Every tab button is kept in one array so SetBottomBarState can highlight the one whose
    /// stateType matches; matching goes by stateType, not by position here.
    /// </summary>
    private LobbyBottomButtonView[] buttons;
    private string requestPendingString;
    private string collectGiftString;
    /// <summary>
    /// Set once the gift-count subscription has been added, so OnGameStateUpdated adds it at most
    /// once.
    /// </summary>
    private bool isInited = false;

    #region MonoBehaviour

    protected override void Awake()
    {
        base.Awake();

        buttons = new LobbyBottomButtonView[] { buttonShop, buttonTournament, buttonStartPlay, buttonFriends, buttonTrophy, buttonClans, buttonChallenge};

        buttonShop.OnButtonClickedEvent += OnShopTapped;
        buttonTournament.OnButtonClickedEvent += OnTournamentTapped;
        buttonStartPlay.OnButtonClickedEvent += OnStartPlayTapped;
        buttonFriends.OnButtonClickedEvent += OnFriendsTapped;
        buttonTrophy.OnButtonClickedEvent += OnTrophyTapped;
        buttonClans.OnButtonClickedEvent += OnClanTapped;
        buttonChallenge.OnButtonClickedEvent += OnChallengeTapped;

        // Each threshold is a battle count read from config. buttonStartPlay is given none, so its
        // requirement stays at the view's default of zero.
        buttonShop.SetUnlockRequire(ConfigService.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_SHOP));
        buttonTournament.SetUnlockRequire(ConfigService.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_TOURAMENT));
        buttonFriends.SetUnlockRequire(ConfigService.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_FRIEND));
        buttonTrophy.SetUnlockRequire(ConfigService.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_LEADERBOARD));
        buttonClans.SetUnlockRequire(ConfigService.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_CLANS));
        buttonChallenge.SetUnlockRequire(ConfigService.Instance.GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_CHALLENGE));

        // The notification view must exist under this object, because the subscription below and
        // every helper that shows a notification use it directly.
        bottomBarNotificationView = GetComponentInChildren<ILobbyBottomBarNotificationView>();

        OnStateChangedEvent += bottomBarNotificationView.OnBottomBarButtonClicked;

        // Both strings are fetched once here, in the language that is active during Awake.
        requestPendingString = LanguageManager.Instance.GetTextValue("Request_Pending");
        collectGiftString = LanguageManager.Instance.GetTextValue("Collect_Gift");

        PlayerGameDataService.Instance.OnPlayerInfoUpdated += UpdateBlockImages;
        LobbyService.Instance.OnlineFriendsCountUpdated += OnlineFriendsUpdated;
        FriendService.Instance.OnFriendRequestListUpdatedEvent += () => ShowSocialNotification(requestPendingString);
        GameStateService.Instance.OnGameStateUpdated += OnGameStateUpdated;
        ClansService.Instance.OnClanSmallNotificationUpdated += (int count) => buttonClans.UpdateNotificationCount(count);
        // A daily shop refresh badges the shop only when the shop is not the current state.
        ShopService.Instance.OnDailyShopUpdated += () => { buttonShop.ShoweNotification(!(stateCurrent == LobbyBottomButtonState.Shop)); };
        ChallengeService.Instance.OnNewChallengeAvailabled += () => { buttonChallenge.ShoweNotification(!(stateCurrent == LobbyBottomButtonState.Challenge)); };

        // Applies the lock overlays once from the current battle count; later refreshes come from
        // player-info updates and from SetBottomBarState.
        UpdateBlockImages();
    }

    private void OnGameStateUpdated(GameState state)
    {
        // Detaches on its first call, so only the first game-state update is handled, and the gift
        // subscription is added only if that update is LOBBY.
        GameStateService.Instance.OnGameStateUpdated -= OnGameStateUpdated;

        if (state == GameState.LOBBY && !isInited)
        {
            GiftService.Instance.OnSelfGiftCountUpdated += (sbyte count) =>
            {
                // A count at or above the configured inbox size shows the collect-gift text; with
                // a size of 10, a count of 10 shows it and a count of 9 does not.
                if (count >= ConfigService.Instance.GetConfigInt(ConfigNames.GIFT_INBOX_SIZE))
                {
                    ShowSocialNotification(collectGiftString);
                }
            };

            isInited = true;
        }
    }

    public void UpdateBlockImages()
    {
        // One battle count drives every lockable tab; a tab needing 5 battles with 3 played stays
        // locked with 2 remaining.
        int battleCount = GameDataContainer.PlayerData.PlayerStats.gamesPlayed;

        buttonShop.UpdateButtonEnable(battleCount);
        buttonFriends.UpdateButtonEnable(battleCount);
        buttonTrophy.UpdateButtonEnable(battleCount);
        buttonTournament.UpdateButtonEnable(battleCount);
        buttonClans.UpdateButtonEnable(battleCount);
        buttonChallenge.UpdateButtonEnable(battleCount);
    }

    private void ShowSocialNotification(string text)
    {
        // The group is shown only once the lobby tutorial is complete, but the text is replaced
        // either way, so it is ready when the group next appears.
        bottomBarNotificationView.ShowSocialNotification(TutorialStateService.Instance.IsLobbyTutorialCompleted);
        bottomBarNotificationView.UpdateSocialNotificationText(text);
    }

    private void OnlineFriendsUpdated(int onlineFriends)
    {
        // Zero online friends hides the friend badge; the count is still written, and the view
        // caps it at 99.
        bottomBarNotificationView.ShowFriendNotification(onlineFriends > 0);
        bottomBarNotificationView.UpdateFriendsOnlineCount(onlineFriends);
    }

    #endregion

    protected void ChangeState(LobbyBottomButtonState state)
    {
        stateCurrent = state;
        // Listeners run before the per-tab work below, so they see the new state first.
        if (OnStateChangedEvent != null) OnStateChangedEvent(state);

        switch (stateCurrent)
        {
            // Opening the shop clears its badge both on the button and in the shop service, and
            // tags purchases made from here as coming from the bottom-bar shop.
            case LobbyBottomButtonState.Shop:
                buttonShop.ShoweNotification(false);
                ServiceIAP.Instance.SetPurchaseSource(AcquireItemSource.BOTTOM_BAR_SHOP);
                ShopService.Instance.EnableShopNotification(false);
                break;
            case LobbyBottomButtonState.Friends:
                FriendService.Instance.BroadcastUpdatedFriendsList();
                AnalyticsService.Instance.SendEvent(AnalyticEvent.OPEN_PLAY_WITH_FRIENDS_FROM_LOBBY);
                break;
            // Clears the challenge badge in the service and on the button, as the shop case does.
            case LobbyBottomButtonState.Challenge:
                ChallengeService.Instance.EnableChallengeNotification(false);
                buttonChallenge.ShoweNotification(false);
                break;
        }
    }

    public LobbyBottomButtonState CurrentState()
    {
        return stateCurrent;
    }

    public void Hide()
    {
        ChangeState(LobbyBottomButtonState.Hide);
    }

    public void OnShopTapped()
    {
        ChangeState(LobbyBottomButtonState.Shop);
    }

    public void OnTournamentTapped()
    {
        ChangeState(LobbyBottomButtonState.Tournament);
    }

    /// <summary>
    /// No button in this bar is wired to Fishes, so this entry point is reached only from code,
    /// such as the group controller's page changes.
    /// </summary>
    public void OnFishesTapped()
    {
        ChangeState(LobbyBottomButtonState.Fishes);
    }

    public void OnStartPlayTapped()
    {
        ChangeState(LobbyBottomButtonState.Battle);
    }

    public void OnFriendsTapped()
    {
        ChangeState(LobbyBottomButtonState.Friends);
    }

    public void OnTrophyTapped()
    {
        ChangeState(LobbyBottomButtonState.Leaderboard);
    }

    public void OnClanTapped()
    {
        ChangeState(LobbyBottomButtonState.Clans);
    }

    public void OnChallengeTapped()
    {
        ChangeState(LobbyBottomButtonState.Challenge);
    }

    /// <summary>
    /// Refreshes the lock overlays, plays Show on the matching button and Hide on the others, then
    /// tweens the bar to local y -200 for Hide or to 0 otherwise over 0.25 seconds.
    /// </summary>
    public void SetBottomBarState(LobbyBottomButtonState state)
    {
        UpdateBlockImages();

        foreach (LobbyBottomButtonView button in buttons)
            button.SetButtonActive(state == button.stateType);

        iTween.MoveTo(gameObject, iTween.Hash("islocal", true, "y", state == LobbyBottomButtonState.Hide ? -200 : 0, "time", 0.25f));
        Debug.LogFormat("SetBottomBarState : {0}", state);
    }
}
