/*
 * Displays a fish bowl offered in the shop and reports the player's choice as events. Awake sets
 * localized reward titles, wires the three buttons and builds the rarity array.
 * SetupViewForPurchaseShopItem then plays the show animations and fills in the title, reward
 * counts, ticket count, extra draws and cost from a FishBowlTemplate. The open-now button raises
 * OnRequestBuyItem, and the close and mask buttons both raise OnRequestClose.
 */
using EatMe.Character;
using EatMe.FishBowl;
using EatMe.UI.Bubble;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using SmartLocalization;
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BuyShopItemPopupView : MonoBehaviour, IView
{
    #region UI
    public Button OpenNowButton;
    public Button ClosePopup;
    public Button MaskButton;

    public BubbleMsgViewData BubbleDefaultData;

    [Header("Title")]
    public Text fishName;

    [Header("Rewards")]
    public FishBowlRewardValueView GoldView;
    public FishBowlRewardValueView ShellView;

    public FishBowlRewardValueView UncommonView;
    public FishBowlRewardValueView CommonView;
    public FishBowlRewardValueView RareView;
    public FishBowlRewardValueView EpicView;
    public FishBowlRewardValueView TicketView;


    public FishBowlRewardValueView ExtraDrawView;

    [Header("Open Cost")]
    public TextMeshProUGUI costText;

    [Header("Fish Bowl")]
    public FishBowlImageView fishBowlImage;
    #endregion

    #region ACTION
    public event Action OnRequestBuyItem;
    public event Action OnRequestClose;
    #endregion

    #region CONSTANT
    /// <summary>
    /// Formats a count, so 5 becomes "x5".
    /// </summary>
    private readonly string REWARD_COUNT_FORMAT = "x{0}";
    /// <summary>
    /// Appends a TextMeshPro sprite tag to the cost, so 50 becomes "50&lt;sprite=1&gt;".
    /// </summary>
    private readonly string COST_FORMAT = "{0}<sprite=1>";
    #endregion

    #region ANIMATION
    public Animator fishBowlAnimator;
    public Animator contentAnimator;
    public Animator bgAnimator;
    #endregion

    /// <summary>
    /// Element i shows the total for (Calleza.Enums.Rarity)i, because SetRewards casts the loop
    /// index to that enum.
    /// </summary>
    private FishBowlRewardValueView[] rarityRewards;

    void Awake()
    {
        // Titles are set only here, once per view instance.
        Localization();

        ClosePopup.onClick.AddListener(OnCloseClicked);
        MaskButton.onClick.AddListener(OnCloseClicked);
        OpenNowButton.onClick.AddListener(OnBuyClicked);

        // The order sets which Rarity value each view shows. Reordering these views would put
        // totals under the wrong titles.
        rarityRewards = new FishBowlRewardValueView[4] { CommonView, UncommonView, RareView, EpicView };
    }

    void Localization()
    {
        GoldView.SetTitle(LanguageManager.Instance.GetTextValue("Gold"));
        ShellView.SetTitle(LanguageManager.Instance.GetTextValue("Shell"));
        
        CommonView.SetTitle(LanguageManager.Instance.GetTextValue("Common"));
        UncommonView.SetTitle(LanguageManager.Instance.GetTextValue("Uncommon"));
        RareView.SetTitle(LanguageManager.Instance.GetTextValue("Rare"));
        EpicView.SetTitle(LanguageManager.Instance.GetTextValue("Epic"));
        TicketView.SetTitle(LanguageManager.Instance.GetTextValue("Ticket_Short"));

        ExtraDrawView.SetTitle(LanguageManager.Instance.GetTextValue("ExtraDraw"));
    }

    void OnCloseClicked()
    {
        if (OnRequestClose != null)
            OnRequestClose();
    }

    void OnBuyClicked()
    {
        if (OnRequestBuyItem != null)
            OnRequestBuyItem();
    }
    
    public void SetupViewForPurchaseShopItem(FishBowlTemplate template, int costToOpen, bool hasEnoughToOpen)
    {
        // All three animations restart on every setup call.
        fishBowlAnimator.Play("show");
        contentAnimator.Play("showcontent");
        bgAnimator.Play("backgroundshow");

        SetBowlRarity(template.rarity);
        SetRewards(template.rewards);
        SetTicketData(template.TournamentTicketCount());
        SetForceOpenCost(costToOpen, hasEnoughToOpen);

        // The view is hidden when extraDraws is zero, but its value is still written.
        ExtraDrawView.SetActive(template.extraDraws > 0);
        ExtraDrawView.SetValue(string.Format(REWARD_COUNT_FORMAT, template.extraDraws));
    }
    
    #region PRIVATE API
    protected void SetBowlRarity(FishBowlRarity rarity)
    {
        fishBowlImage.UpdateImage(rarity);

        SetFishBowlName(rarity);
    }

    protected void SetRewards(FishBowlReward[] rewards)
    {
        // Only the first GOLD reward is used, and it shows its max amount. With none, the view is
        // hidden and keeps its old value.
        var gold = rewards.FirstOrDefault(reward => reward.type == FishBowlRewardType.GOLD);
        GoldView.SetActive(gold != null);

        if (gold != null)
        {
            GoldView.SetValue(string.Format(REWARD_COUNT_FORMAT, gold.max));
        }

        var shell = rewards.FirstOrDefault(reward => reward.type == FishBowlRewardType.PREMIUM_CURRENCY);
        ShellView.SetActive(shell != null);
        if (shell != null)
        {
            ShellView.SetValue(string.Format(REWARD_COUNT_FORMAT, shell.max));
        }
        
        // Rarity totals add up min values, not max. For example, two rewards mapped to the same
        // rarity with min 3 and min 1 show "x4". A rarity with a total of 0 is hidden.
        for (int i = 0; i < rarityRewards.Length; i++)
        {
            var rarity = (Calleza.Enums.Rarity)i;
            var rarityTotal = rewards
                .Where(reward => reward.type.GetRarity() == rarity)
                .Sum(reward => reward.min);
            rarityRewards[i].SetActive(rarityTotal > 0);
            if (rarityTotal > 0) rarityRewards[i].SetValue(string.Format(REWARD_COUNT_FORMAT, rarityTotal));
        }
    }

    protected void SetTicketData(int count)
    {
        TicketView.SetActive(count > 0);
        // The value is written even when the view is hidden because the count is 0.
        TicketView.SetValue(string.Format(REWARD_COUNT_FORMAT, count));
    }

    protected void SetForceOpenCost(int cost, bool hasEnoughToForceOpen = true)
    {
        costText.text = string.Format(COST_FORMAT, cost);
        // White when the player can afford it, red otherwise.
        costText.color = hasEnoughToForceOpen ? Color.white : Color.red;
    }

    protected void SetFishBowlName(FishBowlRarity rarity)
    {
        UnityEngine.Debug.LogFormat("==>Rarity :: {0} Localized Name :: {1}", rarity, LanguageManager.Instance.GetTextValue(string.Format("FishBowlRarity_{0}", rarity)));
        // The key is "FishBowlRarity_" followed by the enum's name, which is the same lookup the
        // log line above uses.
        fishName.text = LanguageManager.Instance.GetTextValue(string.Format("FishBowlRarity_{0}", rarity));
    }
    #endregion
}
