using System;
using Calleza.Enums;
using EatMe.Scripts.Util;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace EatMe.Achievement
{
    /// <summary>
    /// One row of the achievement table, with the platform's achievement (iData) when the signed-in
    /// social service knows it. An incremental achievement is reported in steps and its local
    /// count is kept in PlayerPrefs under counterPref; any other completes once a reported value
    /// reaches steps.
    /// </summary>
    public class AchievementData
    {
        public AchievementID enumId;
        public AchievementType type;
        public AchievementService.AchievementPrefs counterPref;
        public string googleId;
        public string iosId;
        public string fbId;
        public int steps;
        public bool isIncremental;
        public IAchievement iData;

        public event Action<AchievementData> OnComplete;

        private bool isCompleted;

        public bool IsCompleted
        {
            get { return isCompleted || (iData != null && iData.completed); }
        }

        /// <summary>
        /// Reports a value: the steps gained for an incremental achievement, otherwise the value
        /// reached (a size, a count).
        /// </summary>
        public void Report(int value)
        {
            if (IsCompleted)
            {
                return;
            }
            if (isIncremental)
            {
                MonoSingleton<BranoVex.Auth.LoginService>.Instance.ReportProgress(this, value, null);
                if (PlayerPrefs.GetInt(counterPref.ToString(), 0) >= steps)
                {
                    Complete();
                }
            }
            else if (value >= steps)
            {
                // Progress is a percentage; 100 unlocks the achievement.
                MonoSingleton<BranoVex.Auth.LoginService>.Instance.ReportProgress(this, 100d, null);
                Complete();
            }
        }

        /// <summary>
        /// A hidden platform achievement is revealed by reporting no progress on it.
        /// </summary>
        public void Reveal()
        {
            if (iData != null && iData.hidden && !isIncremental)
            {
                MonoSingleton<BranoVex.Auth.LoginService>.Instance.ReportProgress(this, 0d, null);
            }
        }

        private void Complete()
        {
            isCompleted = true;
            if (OnComplete != null)
            {
                OnComplete(this);
            }
        }
    }
}
