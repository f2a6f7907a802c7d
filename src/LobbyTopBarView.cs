using System;
using EatMe.UI.Bubble;
using EatMe.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby top bar: the player's name, coins, shells and trophies, and the settings button. It
/// turns clicks into events for LobbyTopBarController, which sits on the same object.
/// </summary>
public class LobbyTopBarView : BasicView
{
    public Button coinButton;
    public Button diamondButton;
    public Button coinIconButton;
    public Button shellIconButton;
    public Button settingButton;
    public Button playerNameButton;
    public Button trophyButton;

    public Text playerNameText;
    public TextMeshProUGUI coinText;
    public TextMeshProUGUI diamondText;
    public TextMeshProUGUI trophyText;

    /// <summary>
    /// The info bubble the icon and trophy clicks open.
    /// </summary>
    public GameObject bubble;

    // Tooltip anchors for the locked shop buttons
    public BubbleMsgViewData CoinBubbleData;
    public BubbleMsgViewData ShellBubbleData;

    public event Action OnCoinClickedEvent;
    public event Action OnDiamondClickedEvent;
    public event Action OnSettingClickedEvent;
    public event Action OnPlayerNameClickedEvent;
    public event Action OnTrophyClickedEvent;
    public event Action OnCoinIconClickedEvent;
    public event Action OnShellIconClickedEvent;

    private void Awake()
    {
        coinButton.onClick.AddListener(() => Raise(OnCoinClickedEvent));
        diamondButton.onClick.AddListener(() => Raise(OnDiamondClickedEvent));
        coinIconButton.onClick.AddListener(() => Raise(OnCoinIconClickedEvent));
        shellIconButton.onClick.AddListener(() => Raise(OnShellIconClickedEvent));
        settingButton.onClick.AddListener(() => Raise(OnSettingClickedEvent));
        playerNameButton.onClick.AddListener(() => Raise(OnPlayerNameClickedEvent));
        trophyButton.onClick.AddListener(() => Raise(OnTrophyClickedEvent));

        ShowBubble(false);
    }

    private void Raise(Action clickedEvent)
    {
        if (clickedEvent != null)
            clickedEvent();
    }

    public void ShowBubble(bool flag)
    {
        bubble.SetActive(flag);
    }

    public void SetPlayerName(string playerName)
    {
        playerNameText.text = playerName;
    }

    public void SetCoin(int coin)
    {
        coinText.text = coin.ToString();
    }

    public void SetDiamond(long diamond)
    {
        diamondText.text = diamond.ToString();
    }

    public void SetTrophy(int trophy)
    {
        trophyText.text = trophy.ToString();
    }
}
