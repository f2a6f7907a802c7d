/*
 * Fills the tournament top bar with the trophy count, the tickets as current/max, and a season-end
 * countdown shown in its largest nonzero unit. UpdateTournamentTopbar stores the remaining seconds
 * and starts a once-a-second task that decrements them and rewrites the text until Seconds reaches
 * zero. Awake loads the localized format and unit strings, so the update methods rely on Awake
 * having run first.
 */
using EatMe.Config;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tournament
{
    public class TournamentTopbarView : MonoBehaviour
    {
        public TextMeshProUGUI trophyText;
        public TextMeshProUGUI ticketText;
        public Text seasonEndInText;
        public CanvasGroup canvasGroup;
        public EatMe.UI.Bubble.BubbleMsgViewData bubbleData;

        string seasonTextFormat;
        string[] remainUnits;
        const string TICKET_VALUE_FORMAT = "{0}/{1}";
        /// <summary>
        /// Kept as a double; the Seconds to Days properties cut it down to whole units on each
        /// read.
        /// </summary>
        double remainTimeInSecs;
        const string TICKET_TOPBAR_TUTORIAL_KEY = "tournament_ticket_topbar_tutorial";

        RepeatableTask countdownTask;

        /// <summary>
        /// Each unit comes from the one before by integer division: 90061 seconds gives 1501
        /// minutes, 25 hours and 1 day.
        /// </summary>
        int Seconds { get { return (int)remainTimeInSecs; } }
        int Minutes { get { return Seconds / 60; } }
        int Hours { get { return Minutes / 60; } }
        int Days { get { return Hours / 24; } }

        void Awake()
        {
            seasonTextFormat = LanguageManager.Instance.GetTextValue("tournament_topbar_seasonEnd");
            remainUnits = new string[] {LanguageManager.Instance.GetTextValue("tournament_remain_days"),
                LanguageManager.Instance.GetTextValue("tournament_remain_hours"),
                LanguageManager.Instance.GetTextValue("tournament_remain_mins"),
                LanguageManager.Instance.GetTextValue("tournament_remain_sec")
            };
        }

        public void UpdateTournamentTopbar(int trophy, int ticket, int ticketMax, double sec)
        {
            remainTimeInSecs = sec;
            UnityEngine.Debug.LogFormat("Seasson Ends In {0:0} days = {1:0} hours = {2:0} mins = {3:0} secs", Days, Hours, Minutes, Seconds);

            trophyText.text = trophy.ToString();
            ticketText.text = string.Format(TICKET_VALUE_FORMAT, ticket, ticketMax);
            UpdateSeasonEndText();

            StartRepeatCountdownTask();
        }

        void UpdateSeasonEndText()
        {
            seasonEndInText.text = string.Format(seasonTextFormat, GetRemainValue(), GetRemainUnit());
        }

        /// <summary>
        /// Picks the largest nonzero unit, so 90061 seconds shows 1 with the day unit and 7200
        /// seconds shows 2 with the hour unit. Below one minute the raw seconds are shown,
        /// including 0.
        /// </summary>
        int GetRemainValue()
        {
            return Days > 0 ? Days : Hours > 0 ? Hours : Minutes > 0 ? Minutes : Seconds;
        }

        /// <summary>
        /// The remainUnits order must match Awake: days, hours, minutes, seconds. Each unit is
        /// pluralized by the same count that GetRemainValue returns.
        /// </summary>
        string GetRemainUnit()
        {
            return Days > 0 ? StringUtil.GetPluralString(remainUnits[0], Days) : Hours > 0 ? StringUtil.GetPluralString(remainUnits[1], Hours)
                : Minutes > 0 ? StringUtil.GetPluralString(remainUnits[2], Minutes) : StringUtil.GetPluralString(remainUnits[3], GetRemainValue());
        }

        void StartRepeatCountdownTask()
        {
            if (countdownTask != null)
            {
                countdownTask.Cancel();
                countdownTask = null;
            }

            // Cancelling first leaves a single countdown even when the top bar is updated many
            // times.
            countdownTask = UnityTaskManager.Instance.AddRepetableTask(UpdateRemainTimeInEverySec, 1000, false);
        }

        bool UpdateRemainTimeInEverySec()
        {
            remainTimeInSecs--;
            UpdateSeasonEndText();

            // The countdown ends once the whole-second value reaches zero; a fractional start such
            // as 0.5 ends after the first tick.
            return Seconds > 0;
        }

        public void SetActive(bool flag)
        {
            // Hides the bar through alpha, interactability and raycast blocking while the
            // GameObject stays active.
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }
        public void ShowTicketTooltip()
        {
            Singleton<TooltipService>.Instance.ShowTooltip(
                new LobbyTutorialAction(bubbleData, LanguageManager.Instance.GetTextValue(TICKET_TOPBAR_TUTORIAL_KEY)));
            // Marks the ticket tooltip as shown in player prefs; the method itself shows the
            // tooltip on every call.
            ConfigService.Instance.SetPlayerPref(ConfigNames.TOURNAMENT_TICKET_TOOLTIP, true);
        }
    }
}
