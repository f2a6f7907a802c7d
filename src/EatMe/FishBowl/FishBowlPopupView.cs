/*
 * Drives the popup that shows a fish bowl's contents and its unlock controls. SetupView fills
 * every section from a FishBowlPopupTemplate and plays the three show animations. It then starts a
 * coroutine that raises OnReadyForLobbyTutorial and lifts the input blocker once the content
 * animation has run. While a bowl is unlocking, OnUpdateUnlockTimeLeftSec refreshes only the
 * countdown, the force-open cost and the video button. Button clicks are not acted on here: each
 * one only raises a parameterless event for subscribers, and HidePopup stops the pending
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Calleza.Enums;
using Calleza.Packets;
using System.Linq;
using EatMe.Tutorial;
using EatMe.FishBowl;
using BranoVex.Util;
using EatMe.UI;
using EatMe.UI.Bubble;
using TMPro;
using EatMe.Scripts.GameData;
using SmartLocalization;
using EatMe.Ads;
using EatMe.Scripts.Util;

namespace EatMe.FishBowl
{
    /// <summary>
    /// Besides showing the popup, it supplies the lobby tutorial with the button to force-click
    /// through GetLobbyTutorialAction.
    /// </summary>
    public class FishBowlPopupView : MonoBehaviour, IFishBowlPopupView, IView, IGetLobbyTutorialAction
    {
        /// <summary>
        /// Passed unchanged into every tutorial action this view builds.
        /// </summary>
        public BubbleMsgViewData BubbleDefaultData;

        [Header("Text")]
        public Text fishName;

        [Header("Rewards Info")]
        public FishBowlRewardValueView GoldView;
        public FishBowlRewardValueView ShellView;
        public FishBowlRewardValueView UncommonView;
        public FishBowlRewardValueView CommonView;
        public FishBowlRewardValueView RareView;
        public FishBowlRewardValueView EpicView;
        public FishBowlRewardValueView LegendaryView;
        public FishBowlRewardValueView TicketView;
        public FishBowlRewardValueView ExtraDrawView;
        public Text timeTitle;

        [Header("Unlock Fields")]
        public AnimatedClockView clockView;
        public Text openNowText;
        public TextMeshProUGUI costText;
        public Text startUnlockText;

        [Header("Etc")]
        public FishBowlImageView fishBowlImage;

        [Header("Button")]
        public Button OpenNowButton;
        public Button StartUnlockButton;
        public Button ClosePopup;
        public Button WatchVideoBtn;

        [Header("Animation")]
        public Animator fishBowlAnimator;
        public Animator contentAnimator;
        public Animator bgAnimator;

        [Header("Buton Groups")]
        public Transform ButtonPlaceholder;
        public GameObject blocker;
        public GameObject timerView;
        /// <summary>
        /// Visible only when another bowl's unlock blocks this one while it is still locked; see
        /// SetUnlockActive.
        /// </summary>
        public Text tooManyFishBowlProgesssText;
        public Text SpeedupText;
        public Text WatchVideoText;
        private string HourString;
        private string MinString;
        private string SecString;

        /// <summary>
        /// A reward count of 5 renders as "x5".
        /// </summary>
        private const string REWARD_COUNT_FORMAT = "x{0}";
        /// <summary>
        /// Puts the TextMeshPro sprite at index 1 after the number, so a cost of 30 renders as
        /// "30&lt;sprite=1&gt;".
        /// </summary>
        private const string COST_FORMAT = "{0}<sprite=1>";

        //Animations
        private const string FISH_BOWL_ANIMATOR_SHOW = "show";
        private const string CONTENT_ANIMATOR_SHOW = "showcontent";
        private const string BG_ANIMATOR_SHOW = "backgoundshow";

        private const short TUTORIAL_FISHBOWL_COMMON_COUNT = 2;

        private const string SPEEDUP_KEY = "Button_Speedup";
        private const string OPEN_NOW_KEY = "OpenNow";

        public event System.Action OnRequestForceOpen;
        public event System.Action OnRequestUnlock;
        public event System.Action OnRequestClose;
        public event System.Action OnReadyForLobbyTutorial;
        public event System.Action OnRequestWatchVideoEvent;

        private LobbyTutorialState currentLobbyTutorialState;

        private void Awake()
        {
            // Runs before anything is shown, so every label and reward title already holds its
            // localized text when SetupView first runs.
            Localization();

            OpenNowButton.onClick.AddListener(OnOpenNowButtonClicked);
            StartUnlockButton.onClick.AddListener(OnStartUnlockButtonClicked);
            ClosePopup.onClick.AddListener(OnRequestClosePopup);
            WatchVideoBtn.onClick.AddListener(OnRequestWatchVideo);

            // SetRewards casts each index of this array to Rarity, so the order must follow that
            // enum's numeric values from 0 upward. Reordering the entries would put counts under
            // the wrong rarity label.
            rarityRewards = new FishBowlRewardValueView[]
            {
                CommonView,
                UncommonView,
                RareView,
                EpicView,
                LegendaryView,
            };
        }

        /// <summary>
        /// Holds the running WaitForShowAnimationDone so HidePopup can stop it; it is null when
        /// none is running.
        /// </summary>
        private Coroutine coroutine;
        private IEnumerator WaitForShowAnimationDone()
        {
            // Waits as many seconds as the content animator's current state on layer 0 lasts.
            yield return new WaitForSeconds(contentAnimator.GetCurrentAnimatorStateInfo(0).length);

            if (OnReadyForLobbyTutorial != null)
                OnReadyForLobbyTutorial();

            // The blocker comes down only at the end of the frame after the tutorial listeners
            // ran. Until then, taps on the popup stay blocked.
            yield return new WaitForEndOfFrame();
            coroutine = null;
            blocker.SetActive(false);
        }

        private void Localization()
        {
            openNowText.text = LanguageManager.Instance.GetTextValue(OPEN_NOW_KEY);
            startUnlockText.text = LanguageManager.Instance.GetTextValue("StartUnlock");
            SpeedupText.text = LanguageManager.Instance.GetTextValue(SPEEDUP_KEY);
            WatchVideoText.text = LanguageManager.Instance.GetTextValue("Continue_WatchVideo");
            timeTitle.text = LanguageManager.Instance.GetTextValue("UnlockingTakes");
            tooManyFishBowlProgesssText.text = LanguageManager.Instance.GetTextValue("AnotherFishBowlProgressing");
            HourString = LanguageManager.Instance.GetTextValue("hour");
            MinString = LanguageManager.Instance.GetTextValue("min");
            SecString = LanguageManager.Instance.GetTextValue("sec");
            GoldView.SetTitle(LanguageManager.Instance.GetTextValue("Gold"));
            ShellView.SetTitle(LanguageManager.Instance.GetTextValue("Shell"));
            UncommonView.SetTitle(LanguageManager.Instance.GetTextValue("Uncommon"));
            CommonView.SetTitle(LanguageManager.Instance.GetTextValue("Common"));
            RareView.SetTitle(LanguageManager.Instance.GetTextValue("Rare"));
            EpicView.SetTitle(LanguageManager.Instance.GetTextValue("Epic"));
            TicketView.SetTitle(LanguageManager.Instance.GetTextValue("Ticket_Short"));
            ExtraDrawView.SetTitle(LanguageManager.Instance.GetTextValue("ExtraDraw"));
        }

        private void OnRequestWatchVideo()
        {
            if (OnRequestWatchVideoEvent != null)
                OnRequestWatchVideoEvent();
        }

        private void OnRequestClosePopup()
        {
            if (OnRequestClose != null)
                OnRequestClose();
        }

        private void OnOpenNowButtonClicked()
        {
            if (OnRequestForceOpen != null)
                OnRequestForceOpen();
        }

        #region get lobby tutorial action
        /// <summary>
        /// The tutorial force-clicks Start Unlock for the TAP_START_UNLOCK state and Open Now for
        /// every other state.
        /// </summary>
        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            return new LobbyTutorialAction(
                LobbyTutorialActionType.FORCE_CLICK,
                BubbleDefaultData,
                state,
                state == LobbyTutorialState.TAP_START_UNLOCK ? StartUnlockButton : OpenNowButton,
                null, null);
        }
        #endregion

        #region button events
        private void OnStartUnlockButtonClicked()
        {
            if (OnRequestUnlock != null)
                OnRequestUnlock();
        }
        #endregion


        /// <summary>
        /// SetState and SetUnlockActive both set the two buttons' visibility, and SetUnlockActive
        /// runs last, so its result wins. Example: a LOCKED bowl while too many unlocks run and no
        /// double unlock is active. SetState first shows Start Unlock, then SetUnlockActive hides
        /// it and shows Open Now.
        /// </summary>
        public void SetupView(FishBowlPopupTemplate template)
        {
            blocker.SetActive(true);
            fishBowlAnimator.Play(FISH_BOWL_ANIMATOR_SHOW);
            contentAnimator.Play(CONTENT_ANIMATOR_SHOW);
            bgAnimator.Play(BG_ANIMATOR_SHOW);
            StartUnlockButton.transform.SetParent(ButtonPlaceholder);
            OpenNowButton.transform.SetParent(ButtonPlaceholder);
            SetBowlRarity(template.template.rarity, GameDataContainer.FindRegionIdOfFishBowl(template.template.templateId));
            SetTime(template.template.totalUnlockTimeSec);
            SetState(template.fishBowlSlotState);
            SetUnlockActive(template.tooManyUnlocksInProgress, template.doubleUnlockActive, template.fishBowlSlotState);
            SetRewards(template.template.rewards);
            SetTicketData(template.template.TournamentTicketCount());
            SetForceOpenCost(template.costToForceOpen, template.hasEnoughToForceOpen, template.IsFreeToOpen);
            // With zero extra draws the row is hidden, though its value is still written.
            ExtraDrawView.gameObject.SetActive(template.template.extraDraws > 0);
            ExtraDrawView.SetValue(string.Format(REWARD_COUNT_FORMAT, template.template.extraDraws));

            coroutine = StartCoroutine(WaitForShowAnimationDone());
            // The video button is offered only when a video is available and the bowl is not
            // already free to open.
            SetWatchVideoButtonState(template.IsWatchVideoAvailable && !template.IsFreeToOpen, template.IsAbleToForceOpenByWatchVideo);
        }

        /// <summary>
        /// Assumes the bowl is unlocking, so Start Unlock is hidden and Open Now is shown. The
        /// clock shows the remaining time instead of the total. SetUnlockActive is not called, so
        /// the timer and warning text keep their state from SetupView.
        /// </summary>
        public void OnUpdateUnlockTimeLeftSec(FishBowlPopupTemplate template)
        {
            SetState(FishBowlSlotState.UNLOCKING);
            SetForceOpenCost(template.costToForceOpen, template.hasEnoughToForceOpen, template.IsFreeToOpen);
            SetTime(template.TimeLeftUntilUnlockSec);
            SetWatchVideoButtonState(template.IsWatchVideoAvailable && !template.IsFreeToOpen, template.IsAbleToForceOpenByWatchVideo);
        }

        #region set view
        /// <summary>
        /// Gold and shell show the max of the first reward of that type only. Each rarity row
        /// instead sums the min of every reward whose type maps to that rarity. Any row whose value
        /// comes to zero is hidden.
        /// </summary>
        protected void SetRewards(FishBowlReward[] rewards)
        {
            // currency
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

            for (int rarity = 0; rarity < rarityRewards.Length; rarity++)
            {
                var currentRarity = (Rarity)rarity;
                // Example: two rewards of rare types with min 3 and 2 sum to 5, so the rare row
                // shows "x5".
                int count = rewards
                    .Where(reward => reward.type.GetRarity() == currentRarity)
                    .Sum(reward => reward.min);

                rarityRewards[rarity].SetActive(count > 0);
                if (count > 0)
                {
                    rarityRewards[rarity].SetValue(string.Format(REWARD_COUNT_FORMAT, count));
                }
            }
        }

        protected void SetTicketData(int count)
        {
            TicketView.SetActive(count > 0);
            // The value is written even when the row is hidden for a zero count.
            TicketView.SetValue(string.Format(REWARD_COUNT_FORMAT, count));
        }

        /// <summary>
        /// Example: a cost of 30 the player can't afford shows as a red "30" with the sprite. When
        /// the bowl is free, the cost is hidden and the localized "open now" text shows in its
        /// place.
        /// </summary>
        protected void SetForceOpenCost(int cost, bool hasEnoughToForceOpen, bool isFreeToOpen)
        {
            costText.text = string.Format(COST_FORMAT, cost);
            costText.color = hasEnoughToForceOpen ? Color.white : Color.red;

            costText.enabled = !isFreeToOpen;
            openNowText.enabled = isFreeToOpen;
        }

        FishBowlRewardValueView[] rarityRewards;

        #endregion

        #region set view
        protected void SetFishBowlName(FishBowlRarity rarity)
        {
            // The key is built from the enum member's name, so every FishBowlRarity member needs a
            // matching "FishBowlRarity_" entry.
            fishName.text = LanguageManager.Instance.GetTextValue("FishBowlRarity_" + rarity.ToString());
        }

        protected void SetBowlRarity(FishBowlRarity rarity, sbyte regionId)
        {
            fishBowlImage.UpdateImage(rarity, regionId);
            SetFishBowlName(rarity);
        }

        /// <summary>
        /// A state that is neither LOCKED nor UNLOCKING hides both buttons.
        /// </summary>
        protected void SetState(FishBowlSlotState state)
        {
            StartUnlockButton.gameObject.SetActive(state == FishBowlSlotState.LOCKED);
            OpenNowButton.gameObject.SetActive(state == FishBowlSlotState.UNLOCKING);
        }

        /// <summary>
        /// With an active double unlock, Start Unlock and the timer always show, and Open Now and
        /// the warning never do. Example: too many unlocks running, no double unlock, slot LOCKED
        /// gives Open Now plus the warning and no timer. The same with the slot UNLOCKING shows the
        /// timer instead of the warning.
        /// </summary>
        protected void SetUnlockActive(bool tooManyUnlocksInProgress, bool doubleUnlockActive, FishBowlSlotState slotState)
        {
            StartUnlockButton.gameObject.SetActive(tooManyUnlocksInProgress == false || doubleUnlockActive == true);
            OpenNowButton.gameObject.SetActive(tooManyUnlocksInProgress == true && doubleUnlockActive == false);
            timerView.gameObject.SetActive(tooManyUnlocksInProgress == false || doubleUnlockActive == true || slotState == FishBowlSlotState.UNLOCKING);
            tooManyFishBowlProgesssText.gameObject.SetActive(tooManyUnlocksInProgress == true && doubleUnlockActive == false && slotState == FishBowlSlotState.LOCKED);

        }
        protected void SetTime(int time)
        {
            clockView.UpdateClockTimer(time);
        }

        /// <summary>
        /// On WebGL the button is only hidden and SpeedupText is left as it was. On other
        /// platforms, flag decides visibility, but the button is clickable only while AdsService
        /// reports a rewarded ad ready. Its label switches to the "open now" key when
        /// forceOpenAvailable is true.
        /// </summary>
        protected void SetWatchVideoButtonState(bool flag, bool forceOpenAvailable)
        {
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                WatchVideoBtn.gameObject.SetActive(flag);
                WatchVideoBtn.interactable = MonoSingleton<AdsService>.Instance.IsRewardedVideoAdReady;

                SpeedupText.text = LanguageManager.Instance.GetTextValue(forceOpenAvailable ? OPEN_NOW_KEY : SPEEDUP_KEY);
            }
            else
            {
                if (WatchVideoBtn.gameObject.activeSelf)
                    WatchVideoBtn.gameObject.SetActive(false);
            }
        }
        #endregion set view

        public void HidePopup()
        {
            // Only the coroutine is stopped. If it is stopped early, the blocker stays active
            // until the next SetupView sets it up again.
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }
    }
}
