/*
 * Holds settings for a reminder, a 120-second delay and an alias, plus fields for when a reminder
 * was sent and whether one is scheduled; no behaviour is defined in the class body.
 */
using System;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.FishCollection
{
    public class ForgotToUnlockFishEvoHelper : MonoBehaviour
    {
        private const int REMINDER_TIME_SECONDS = 120;
        private const string REMINDER_ALIAS = "FORGOT_TO_START_UNLOCKING_FISH_EVO";
        
        private DateTime reminderSentTime;

        private bool scheduledReminder;
    }
}
