/*
 * Daily reward popup that SetDailyRewardData fills from the server's reward packet. It sets the
 * reset countdown, the button label, a reward image per day, highlight and check marks up to the
 * current login day, and value views for today's reward. It then moves the animated tick onto
 * today's check. Pressing the button only raises OnClickedClaim; claiming is left to whoever
 * listens. Text comes from localization keys, and the come-back hint is shown only the first time
 * the view wakes on a device.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Calleza.Packets;
using Calleza.Enums;
using EatMe.Util;

public class DailyRewardView : BasicView,
                               EatMe.DailyReward.IDailyRewardPopupView {

    public Text HeaderText;
    public Text Duration;
    public Text ButtonText;
    public Text RewardText;
    public Text ClaimText;
    public Text ComebackText;
    public Button ClaimButton;
    public FishBowlRewardValueView GoldView;
    public FishBowlRewardValueView ShellView;
    public FishBowlRewardValueView CommonView;
    public FishBowlRewardValueView RareView;
    public FishBowlRewardValueView EpicView;

    private Calleza.Enums.ProductType rewardType;
    private const string DAILY_REWARD_RESET_FORMAT_KEY = "DAILY_REWARD_RESET";

    public List<RewardImageView> RewardImageList = new List<RewardImageView>();
    public List<Image> HighlightDayImageList = new List<Image>();
    public List<Image> CheckImageList = new List<Image>();

    private Animator TickAnimator;

    private string claimString;
    private string okString;
    SM_DAILY_REWARD_INFO rewardInfo;
    public Transform AnimatedTick;
    public event Action OnClickedClaim;

    void Awake() {
        TickAnimator = gameObject.GetComponent<Animator>();
        ClaimButton.onClick.AddListener(ClaimReward);
        claimString = GetLocalization("Claim_Now");
        okString = GetLocalization("Button_Ok");
        ComebackText.text = GetLocalization("DAILY_REWARD_COME_BACK");
        HeaderText.text = GetLocalization("Button_DailyReward");
        // The PlayerPrefs flag is 0 only before the first Awake and is set to 1 straight after, so
        // later opens hide the hint.
        ComebackText.enabled = PlayerPrefs.GetInt("DAILY_REWARD_FIRST_TIMER", 0) == 0;
        PlayerPrefs.SetInt("DAILY_REWARD_FIRST_TIMER", 1);
     }

    public void SetDailyRewardData(SM_DAILY_REWARD_INFO packet) {
        rewardInfo = packet;
        var packetResetDateTime = BranoVex.Util.DateUtil.GetDateTime(packet.resetTimestampUtc);
        // Time left from local now to the reset time; e.g. 1 day 3 h 20 min is passed to the
        // format as 1, 3 and 20.
        var timeLeft = packetResetDateTime - DateTime.Now;
        var hasRewards = packet.rewards != null && packet.rewards.Length > 0;

        Duration.text = string.Format(GetLocalization(DAILY_REWARD_RESET_FORMAT_KEY), timeLeft.Days, timeLeft.Hours, timeLeft.Minutes);
        // Everything is hidden first so marks from a previous packet do not stay on.
        HighlightDayImageList.ForEach(img => img.gameObject.SetActive(false));
        CheckImageList.ForEach(img => img.gameObject.SetActive(false));
        // A mayClaimDay of 0 or more means a claim is open, so the button reads "Claim"; otherwise it
        // only closes with "Ok".
        ClaimText.text = packet.mayClaimDay>=0?claimString:okString;

        for (int i = 0; i < HighlightDayImageList.Count; i++) {
            // Days 0 through loginDays light up; loginDays 2 lights indices 0, 1 and 2.
            HighlightDayImageList[i].gameObject.SetActive(i <= packet.loginDays);

            if (hasRewards) {
                // Each day's image reads packet.rewards at the same index, so rewards must be at
                // least as long as HighlightDayImageList.
                RewardImageList[i].SetRewardData(packet.rewards[i]);
                rewardType = packet.rewards[i].GetRewardImageType(false);
            } else {
                BranoVex.Util.Debug.LogWarning("=== Given rewards in null ===");
            }
        }

        for (int i = 0; i < CheckImageList.Count; i++) {
            CheckImageList[i].gameObject.SetActive(i <= packet.loginDays);
        }
        // Fills the value views from today's reward, day 0 included.
        if (packet.loginDays >= 0 && hasRewards)
        {
            SetRewardvalue(packet.rewards[packet.loginDays].rewards);
        }
        // The tick is placed on today's check image, and its animation starts through the Tick
        // trigger.
        AnimatedTick.transform.position = CheckImageList[packet.loginDays].transform.position;

        TickAnimator.SetTrigger("Tick");
    }
    protected void SetRewardvalue(FishBowlReward[] rewards) {
        // For each of the five types, the first matching entry shows its view with its max; a type
        // absent from the array hides its view.
        var gold = rewards.FirstOrDefault(reward => reward.type == Calleza.Enums.FishBowlRewardType.GOLD);
        GoldView.SetActive(gold != null);

        if (gold != null) {
            GoldView.SetValue(gold.max.ToString());
        }

        var shell = rewards.FirstOrDefault(reward => reward.type == Calleza.Enums.FishBowlRewardType.PREMIUM_CURRENCY);
        ShellView.SetActive(shell != null);

        if (shell != null) {
            ShellView.SetValue(shell.max.ToString());
        }

        var common = rewards.FirstOrDefault(reward => reward.type == Calleza.Enums.FishBowlRewardType.COMMON_FISH);
        CommonView.SetActive(common != null);

        if (common != null) {
            // Fish counts get an x prefix, e.g. x3, while the two currencies show the bare number.
            CommonView.SetValue(string.Format("x{0}", common.max));
        }

        var rare = rewards.FirstOrDefault(reward => reward.type == Calleza.Enums.FishBowlRewardType.RARE_FISH);
        RareView.SetActive(rare != null);

        if (rare != null) {
            RareView.SetValue(string.Format("x{0}", rare.max));
        }

        var epic = rewards.FirstOrDefault(reward => reward.type == Calleza.Enums.FishBowlRewardType.EPIC_FISH);
        EpicView.SetActive(epic != null);

        if (epic != null) {
            EpicView.SetValue(string.Format("x{0}", epic.max));
        }
    }
    private void ClaimReward(){
        if(OnClickedClaim != null){ OnClickedClaim(); }
    }
}
