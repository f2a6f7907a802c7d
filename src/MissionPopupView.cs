/*
 * Popup listing one daily and one weekly mission, each in its own QuestItemView. Awake loads the
 * localized titles and wires each view's claim click to OnClaimClicked, tagged with that view's
 * period. OnClaimClicked then passes the click on to OnRequestClaimAndClose listeners.
 * ShowMissionsInfo hides the view of any mission already claimed and refreshes the other.
 */
using EatMe.GameData;
using EatMe.Mission;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using Calleza.Enums;
using System;
using UnityEngine;
using UnityEngine.UI;

public class MissionPopupView : MonoBehaviour
{
    // View Events
    public event Action<int, DailyTaskPeriod> OnRequestClaimAndClose;
    public event Action OnRequestClose;

    // Views
    public Text PopupTitle;
    public Text DailyTaskTitle;
    public Text WeeklyTaskTitle;

    public QuestItemView DailyQuestView;
    public QuestItemView WeeklyQuestView;

    void Awake()
    {
        GetStringsFromLocalization();  

        // Each lambda fixes the period, so a single handler serves both views.
        this.DailyQuestView.OnClaimClickedEvent += (int id) => OnClaimClicked(id, DailyTaskPeriod.DAILY);
        this.WeeklyQuestView.OnClaimClickedEvent += (int id) => OnClaimClicked(id, DailyTaskPeriod.WEEKLY);
    }

    private void GetStringsFromLocalization()
    {
        this.DailyTaskTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Mission_DailyTitle");
        this.WeeklyTaskTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Mission_WeeklyTitle");
        this.PopupTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Mission_TaskTitle");
    }
    
    #region PUBLIC METHODS

    public void ShowMissionsInfo(Mission dailyMission, Mission weeklyMission, bool canClaimReward)
    {
        // A negative progress is the claimed marker (-1, set by Mission.MarkComplete); both
        // missions must be non-null.
        var hasClaimedDailyTask = dailyMission.Progress < 0;
        var hasClaimedWeeklyTask = weeklyMission.Progress < 0;

        this.DailyQuestView.gameObject.SetActive(!hasClaimedDailyTask);
        this.WeeklyQuestView.gameObject.SetActive(!hasClaimedWeeklyTask);

        if (!hasClaimedDailyTask)
        {
            this.DailyQuestView.UpdateQuestItem(dailyMission);
        }

        if (!hasClaimedWeeklyTask)
        {
            this.WeeklyQuestView.UpdateQuestItem(weeklyMission);
        }
    }

    #endregion

    #region EVENTS

    /// <summary>
    /// Does nothing when no listener is attached.
    /// </summary>
    public void OnClaimClicked(int id, DailyTaskPeriod period)
    {
        if (this.OnRequestClaimAndClose != null)
        {
            this.OnRequestClaimAndClose(id, period);
        }
    }

    #endregion
}
