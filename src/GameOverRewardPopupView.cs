/*
 * Shows the reward panel of the results screen: SetRewardImage picks a fish bowl image or a coin
 * amount, SetButtons chooses which of claim, unlock-now and discard are visible and how the unlock
 * button reads, and SetActive fades the panel in and starts the matching animation. Clicks only
 * raise events. isForceCurrency, set by SetVideoButton, travels with the unlock event and hides
 * video options, so SetVideoButton should run before SetButtons. Localization fills the unlock and
 * swap texts that SetButtons picks between, so it must run first as well.
 */
using System;
using System.Collections.Generic;
using EatMe.FishBowl;
using EatMe.GameData;
using Calleza.Enums;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;
using EatMe.Scripts.Util;
using UnityEngine.Events;
using TMPro;

public class GameOverRewardPopupView : MonoBehaviour
{
    public FishBowlImageView fishBowlImage;
    public GameObject lightObject;
    public GameObject CoinRewardObject;

    public TextMeshProUGUI CoinRewardAmount;
    public TextMeshProUGUI UnlockNowBtnCostText;

    public Text UnlockNowBtnSlotFullText;
    public Text UnlockNowBtnText;
    public Text UnlockNowBtnWatchVideoText;

    public Text ViewsLeftText;
    public Text DiscardBtnText;
    public Text DiscardBtnLostFishBowlText;
    public Text CliamBtnText;

    public Animator fishBowlAnimator;

    public Button CliamBtn;
    public Button UnlockNowBtn;
    public Button DiscardBtn;
    public CanvasGroup canvasGroup;
    public Color CommonColor;
    public Color UnCommonColor;
    public List<Image> LightRaysList;
    public Material BlueMaterial;
    public Material YellowMaterial;

    /// <summary>
    /// Cached by Localization; null until it runs.
    /// </summary>
    private string unlockNowString;
    private string swapNowString;

    /// <summary>
    /// Set by SetRewardImage and used by SetActive to choose the bowl animation or the coin tween.
    /// </summary>
    private bool isFishBowlReward;
    /// <summary>
    /// True when no rewarded video is available, so the unlock button must cost diamonds.
    /// </summary>
    private bool isForceCurrency;
    
    public event Action OnRequestCliamEvent;
    public event Action<bool> OnRequestUnlockNowEvent;
    public event Action OnRequestDiscardEvent;

    void Awake()
    {
        CliamBtn.onClick.AddListener(OnCliamClicked);
        UnlockNowBtn.onClick.AddListener(OnUnlockNowClicked);
        DiscardBtn.onClick.AddListener(OnDiscardClicked);
    }

    public void Localization()
    {
        CliamBtnText.text = LanguageManager.Instance.GetTextValue("GameOver_Claim");

        unlockNowString = LanguageManager.Instance.GetTextValue("GameOver_UnlockNow");
        swapNowString = LanguageManager.Instance.GetTextValue("GameOver_SwapNow");

        UnlockNowBtnWatchVideoText.text = LanguageManager.Instance.GetTextValue("GameOver_WatchVideo");
        UnlockNowBtnSlotFullText.text = LanguageManager.Instance.GetTextValue("GameOver_SlotsFull");

        DiscardBtnText.text = LanguageManager.Instance.GetTextValue("GameOver_Discard");
        DiscardBtnLostFishBowlText.text = LanguageManager.Instance.GetTextValue("GameOver_FishBowlLost");
    }

    private void OnCliamClicked()
    {
        if(OnRequestCliamEvent != null)
            OnRequestCliamEvent();
    }

    private void OnUnlockNowClicked()
    {
        // Passes whether the unlock must be paid with currency instead of a video.
        if(OnRequestUnlockNowEvent != null)
            OnRequestUnlockNowEvent(isForceCurrency);
    }
    
    private void OnDiscardClicked()
    {
        if(OnRequestDiscardEvent != null)
            OnRequestDiscardEvent();
    }
    
    public void SetButtons(bool hasReward, bool isSlotFull, bool canUnlockByVideo, int unlockCost, bool swapAllowed, int noOfAds)
    {
        // Claim shows when a slot is free; unlock and discard show only when slots are full; with
        // no reward none show.
        CliamBtn.gameObject.SetActive(hasReward && !isSlotFull);
        UnlockNowBtn.gameObject.SetActive(hasReward && isSlotFull);
        DiscardBtn.gameObject.SetActive(hasReward && isSlotFull);

        UnlockNowBtnCostText.text = string.Format("{0}<sprite=1>", unlockCost);
        // Cost shows whenever video cannot be used, e.g. video allowed but 0 ads left shows the
        // cost and hides the watch-video label.
        UnlockNowBtnCostText.gameObject.SetActive(!canUnlockByVideo || noOfAds == 0 || isForceCurrency);
        // Red cost when the player lacks enough premium currency.
        UnlockNowBtnCostText.color = PlayerGameDataService.Instance.EnoughPremiumCurrency(unlockCost) ? Color.white : Color.red;
        Debug.LogFormat("=========> canUnlockByVideo : {0}, noOfAds : {1} , isForceCurrency : {2}", canUnlockByVideo, noOfAds, isForceCurrency);
        UnlockNowBtnWatchVideoText.gameObject.SetActive(canUnlockByVideo && noOfAds > 0 && !isForceCurrency);
        // Swap text needs video allowed, ads left and swapping allowed; isForceCurrency is not
        // checked here.
        UnlockNowBtnText.text = canUnlockByVideo && noOfAds > 0 && swapAllowed ? swapNowString : unlockNowString;

        // Shown even with 0 ads left, reading "0 views left."
        ViewsLeftText.gameObject.SetActive(canUnlockByVideo && !isForceCurrency);
        ViewsLeftText.text = string.Format("{0} views left.", noOfAds);
    }
    
    public void SetVideoButton(bool available)
    {
        // Also read by later SetButtons calls and unlock clicks.
        isForceCurrency = !available;
        
        UnlockNowBtnWatchVideoText.text = available ?  LanguageManager.Instance.GetTextValue("GameOver_WatchVideo") : LanguageManager.Instance.GetTextValue("Continue_NoVideoAvailable");
    }
    
    public void SetRewardClaimed()
    {
        CliamBtn.gameObject.SetActive(false);
        UnlockNowBtn.gameObject.SetActive(false);
        DiscardBtn.gameObject.SetActive(false);
    }

    public void SetRewardImage(FishBowlRarity? rarity, sbyte regionId, short coins)
    {
        Debug.Log("fish bowl reward: " + rarity + " coins : " + coins);

        fishBowlImage.gameObject.SetActive(rarity.HasValue);
        lightObject.SetActive(rarity.HasValue);
        // Yellow rays only for EPIC bowls, blue otherwise.
        LightRaysList.ForEach(x => x.material = rarity == FishBowlRarity.EPIC && rarity.HasValue ? YellowMaterial : BlueMaterial);

        CoinRewardObject.SetActive(false);

        // With neither a bowl nor coins nothing is shown and isFishBowlReward keeps its earlier
        // value.
        if (rarity.HasValue)
        {
            isFishBowlReward = true;
            fishBowlImage.UpdateImage((FishBowlRarity)rarity, regionId);
        }
        else if (coins > 0)
        {
            isFishBowlReward = false;
            CoinRewardObject.SetActive(true);
            // Starts at zero scale so the tween in SetActive grows it into view.
            CoinRewardObject.transform.localScale = Vector3.zero;
            CoinRewardAmount.text = string.Format("+{0}", coins);
        }
    }
    
    public void SetActive(bool flag)
    {
        // Hidden means fully transparent and ignoring input, not deactivated.
        canvasGroup.alpha = flag ? 1 : 0;
        canvasGroup.interactable = flag;
        canvasGroup.blocksRaycasts = flag;

        if (flag == true)
        {
            if (isFishBowlReward)
            {
                fishBowlAnimator.Play("show");
            }
            else
            {
                // Bounces the coin panel up to 1.1 times local scale over one second.
                iTween.ScaleTo(CoinRewardObject, iTween.Hash("scale", Vector3.one * 1.1f, "easetype",
                    iTween.EaseType.easeInOutBounce, "time", 1.0f, "islocal", true));
            }
        }
    }
}
