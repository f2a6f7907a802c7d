/*
 * When the app is paused while FishBowlService reports a bowl waiting to be unlocked, schedules a
 * local reminder two minutes later under a fixed alias. On resume it cancels that reminder and
 * clears the flag, but only if this component scheduled one.
 */
using System;
using EatMe.PushNotification;
using EatMe.Scripts.Util;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.FishBowl
{
    public class ForgotToUnlockFishBowlHelper : MonoBehaviour
    {
        const int REMINDER_TIME_SECONDS = 2 * 60;

        const string REMINDER_ALIAS = "FORGOT_TO_START_UNLOCKING_FISHBOWL";

        DateTime reminderSentTime;
        bool scheduledReminder;

        void OnApplicationPause(bool isPaused)
        {
            // Pausing again while a reminder is pending schedules under the same alias again, and
            // the resume branch relies on scheduledReminder so it skips the cancel call when
            // nothing was scheduled.
            if (isPaused && Singleton<FishBowlService>.Instance.HasFishBowlToUnlock())
            {
                scheduledReminder = true;
                Singleton<ServicePushNotification>.Instance.ScheduleLocalNotificaiton(REMINDER_ALIAS, DateTime.Now.AddSeconds(REMINDER_TIME_SECONDS), LocalNotificationType.FORGOT_TO_UNLOCK_BOWL);
            }
            else if (!isPaused && scheduledReminder)
            {
                Singleton<ServicePushNotification>.Instance.CancelLocalNotification(REMINDER_ALIAS);
                scheduledReminder = false;
            }
        }
    }

}
