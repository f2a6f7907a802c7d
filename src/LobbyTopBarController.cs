/*
 * Controls the lobby top bar as a singleton, taking the LobbyTopBarView on the same GameObject in
 * Awake and raising its clicks again as its own events. Coin and diamond clicks pass a shop unlock
 * check based on games played first. Icon and trophy clicks open a bubble that a coroutine closes
 * on the next tap. Public setters push the name, currencies and trophies to the view, and the name
 * also refreshes whenever the player data service reports an update.
 */
using EatMe.GameData;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using BranoVex.Util;
using System;
using System.Collections;
using UnityEngine;

public class LobbyTopBarController : MonoSingleton<LobbyTopBarController>
{
    protected LobbyTopBarView view;

    public event Action OnCoinClickedEvent;

    public event Action OnDiamondClickedEvent;

    public event Action OnSettingClickedEvent;

    public event Action OnPlayerNameClickedEvent;

    public event Action OnTrophyClickedEvent;

    /// <summary>
    /// The view is fetched with GetComponent, so a LobbyTopBarView must sit on the same GameObject
    /// before any handler is wired to it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.view = GetComponent<LobbyTopBarView>();
        this.view.OnCoinClickedEvent += OnCoinClicked;
        this.view.OnDiamondClickedEvent += OnDiamondClicked;
        this.view.OnSettingClickedEvent += OnSettingClicked;
        this.view.OnPlayerNameClickedEvent += OnPlayerNameClicked;
        this.view.OnTrophyClickedEvent += OnTrophyClicked;
        this.view.OnCoinIconClickedEvent += OnCoinIconClicked;
        this.view.OnShellIconClickedEvent += OnShellIconClicked;

        Singleton<PlayerGameDataService>.Instance.OnPlayerInfoUpdated += UpdateName;
    }

    /// <summary>
    /// The first yield skips the frame of the tap that opened the bubble, so that same press does
    /// not count as the closing tap. After that it checks each frame for a new left button press
    /// and then hides the bubble.
    /// </summary>
    private IEnumerator CloseBubbleOnTapAnyWhere()
    {
        yield return null;
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }
        this.view.ShowBubble(false);
    }

    private void OnCoinIconClicked()
    {
        this.view.ShowBubble(true);
        StartCoroutine(CloseBubbleOnTapAnyWhere());
    }

    private void OnShellIconClicked()
    {
        this.view.ShowBubble(true);
        StartCoroutine(CloseBubbleOnTapAnyWhere());
    }

    /// <summary>
    /// Unlike the settings and name clicks, this raises its event and also shows the bubble.
    /// </summary>
    private void OnTrophyClicked()
    {
        if (this.OnTrophyClickedEvent != null)
        {
            this.OnTrophyClickedEvent();
        }
        this.view.ShowBubble(true);
        StartCoroutine(CloseBubbleOnTapAnyWhere());
    }

    private void OnSettingClicked()
    {
        if (this.OnSettingClickedEvent != null)
        {
            this.OnSettingClickedEvent();
        }
    }

    /// <summary>
    /// Compares games played with the configured unlock count. For example, a config of 5 with 2
    /// games played returns false and shows a PAGE_SHOP_TOOLTIP tooltip with 3 battles to go, using
    /// the given bubble data.
    /// </summary>
    private bool IsShopUnlocked(BubbleMsgViewData data)
    {
        int confBattleCount = MonoSingleton<EatMe.Config.ConfigService>.Instance.GetConfigInt(EatMe.Config.ConfigNames.BATTLE_COUNT_TO_UNLOCK_SHOP);
        int playerBattleCount = GameDataContainer.PlayerData.PlayerStats.gamesPlayed;
        bool isShopUnlocked = playerBattleCount >= confBattleCount;

        if (!isShopUnlocked)
        {
            int battlesToUnlock = confBattleCount - playerBattleCount;
            Singleton<TooltipService>.Instance.ShowTooltip(new LobbyTutorialAction(LobbyTutorialActionType.TOOLTIP, data, LobbyTutorialState.PAGE_SHOP_TOOLTIP, null, null, battlesToUnlock), null);
        }

        return isShopUnlocked;
    }

    private void OnCoinClicked()
    {
        // A locked shop shows the tooltip from IsShopUnlocked even when no one listens to the
        // event.
        if(IsShopUnlocked(this.view.CoinBubbleData) && this.OnCoinClickedEvent != null)
        {
            this.OnCoinClickedEvent();
        }
    }

    private void OnDiamondClicked()
    {
        if(IsShopUnlocked(this.view.ShellBubbleData) && this.OnDiamondClickedEvent != null)
        {
            this.OnDiamondClickedEvent();
        }
    }

    private void OnPlayerNameClicked()
    {
        if (this.OnPlayerNameClickedEvent != null)
        {
            this.OnPlayerNameClickedEvent();
        }
    }

    public void UpdateName()
    {
        this.view.SetPlayerName(GameDataContainer.PlayerData.Name);
    }

    /// <summary>
    /// SetCoin takes an int, so the long coin value is cast down here, while premium currency keeps
    /// its long type.
    /// </summary>
    public void UpdatePlayerCoin(long coin)
    {
        this.view.SetCoin((int)coin);
    }

    public void UpdatePremiumCurrency(long premiumCurrency)
    {
        this.view.SetDiamond(premiumCurrency);
    }

    public void UpdateTrophies(int trophies)
    {
        view.SetTrophy(trophies);
    }

    public void SetActive(bool flag)
    {
        view.SetActive(flag);
    }
}
