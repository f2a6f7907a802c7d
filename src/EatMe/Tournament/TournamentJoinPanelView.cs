/*
 * Drives the panel for joining a tournament: a countdown clock, a join button that locks near the
 * end of the countdown, and a grid of reward views built from FishBowlTemplate data.
 * UpdateJoinPanelView stores the remaining seconds, starts UpdateTimer again to run once a second,
 * sets the button state and refreshes the grid through the base GridView, which calls UpdateItem
 * for each reward. Each tick lowers the remaining time, checks the button again against the
 * TOURNAMENT_JOIN_DISABLED_MINS config value, and swaps the header between the countdown text and
 * the registration text. Join clicks are passed on as OnRequestJoinTournamentEvent.
 */
using EatMe.Config;
using EatMe.Tutorial;
using EatMe.UI;
using EatMe.Util;
using Calleza.Packets;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using SmartLocalization;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tournament
{
    public class TournamentJoinPanelView : GridView<RewardImageView, FishBowlTemplate>
    {
        public Text titleText;
        public Text seasonEndInText;
        public Text seasonRunsText;
        public Text joinText;
        public Button joinButton;
        public Image lockerImage;
        public AnimatedClockView clockView;
        public CanvasGroup canvasGroup;
        public EatMe.UI.Bubble.BubbleMsgViewData bubbleData;

        RepeatableTask updateTimerTask;
        /// <summary>
        /// Remaining seconds shared by UpdateJoinButton and UpdateTimer; only UpdateJoinPanelView
        /// sets it from outside the tick.
        /// </summary>
        int timeRemainInSec;

        const string REGISTER_AGAIN_TOOLTIP_KEY = "tournament_register_again_tooltip";
        const string JOIN_DISABLED_TOOLTIP_KEY = "tournament_join_disabled_tooltip";

        public event Action OnRequestJoinTournamentEvent;

        protected override void Awake()
        {
            base.Awake();
            joinButton.onClick.AddListener(OnRequestJoinTournament);

            Localization();
        }

        void Localization()
        {
            titleText.text = LanguageManager.Instance.GetTextValue("tournament_join_title");
            joinText.text = LanguageManager.Instance.GetTextValue("tournament_join");
            seasonEndInText.text = LanguageManager.Instance.GetTextValue("daily_tournament_ends_in");
            seasonRunsText.text = LanguageManager.Instance.GetTextValue("daily_tournament_register");
        }

        void OnRequestJoinTournament()
        {
            if (OnRequestJoinTournamentEvent != null)
                OnRequestJoinTournamentEvent();
        }

        void UpdateJoinButton()
        {
            int joinDisableMins = ConfigService.Instance.GetConfigInt(ConfigNames.TOURNAMENT_JOIN_DISABLED_MINS);
            // Whole hours by integer division, used only in the disabled tooltip text, so a
            // setting of 90 minutes shows as 1.
            int joinDisableHours = joinDisableMins / 60;

            // Compares whole remaining minutes with the configured threshold. With a 60-minute
            // threshold, 3659 seconds gives 60 minutes and the button stays usable, while 3599
            // seconds gives 59 and the button locks.
            var interactable = (timeRemainInSec / 60) >= ConfigService.Instance.GetConfigInt(ConfigNames.TOURNAMENT_JOIN_DISABLED_MINS);

            // Acting only when the state changes keeps the disabled tooltip from showing again on
            // every once-a-second tick.
            if (joinButton.interactable != interactable)
            {
                joinButton.interactable = interactable;
                joinText.enabled = interactable;
                lockerImage.enabled = !interactable;
                if (!interactable)
                    Singleton<TooltipService>.Instance.ShowTooltip(
                        new LobbyTutorialAction(bubbleData, string.Format(LanguageManager.Instance.GetTextValue(JOIN_DISABLED_TOOLTIP_KEY), joinDisableHours)));
            }
        }

        public void UpdateJoinPanelView(int remainTimeInSec, FishBowlTemplate[] rewards)
        {
            if (updateTimerTask != null)
            {
                updateTimerTask.Cancel();
                updateTimerTask = null;
            }
            timeRemainInSec = remainTimeInSec;
            clockView.UpdateClockTimer(timeRemainInSec);
            // Because the task is cancelled above, repeated calls leave only one ticking task.
            updateTimerTask = UnityTaskManager.Instance.AddRepetableTask(UpdateTimer, 1000, false);
            UpdateJoinButton();

            UpdateGrid(rewards);
        }

        protected override void UpdateItem(RewardImageView item, FishBowlTemplate data)
        {
            item.SetRewardData(data);
        }

        protected bool UpdateTimer()
        {
            clockView.UpdateClockTimer(--timeRemainInSec);

            UpdateJoinButton();

            // Uses the same threshold as UpdateJoinButton, so the header switches to the
            // registration text on the same tick that the button locks.
            bool disableFlag = (timeRemainInSec / 60) < ConfigService.Instance.GetConfigInt(ConfigNames.TOURNAMENT_JOIN_DISABLED_MINS);
            if (disableFlag)
            {
                seasonEndInText.text = LanguageManager.Instance.GetTextValue("tournament_registration_begins");
                seasonRunsText.enabled = false;
            } else
            {
                seasonEndInText.text = LanguageManager.Instance.GetTextValue("daily_tournament_ends_in");
                seasonRunsText.enabled = true;
            }


            // Ticking stops after the tick that brings the count to zero or below.
            return timeRemainInSec > 0;
        }

        public void SetActive(bool flag)
        {
            // Hides the panel through alpha, interactability and raycast blocking rather than by
            // deactivating the GameObject.
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }

        public void ShowRegisterAgainTooltip()
        {
            Singleton<TooltipService>.Instance.ShowTooltip(
                new LobbyTutorialAction(bubbleData, LanguageManager.Instance.GetTextValue(REGISTER_AGAIN_TOOLTIP_KEY)));
            // Marks the register-again tooltip as shown in player prefs; this method does not
            // check that flag itself, so it shows the tooltip on every call.
            ConfigService.Instance.SetPlayerPref(ConfigNames.TOURNAMENT_JOIN_AGAIN_TOOLTIP, true);
        }
    }
}
