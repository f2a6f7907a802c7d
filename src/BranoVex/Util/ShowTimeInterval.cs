/*
 * Persists a timestamp in PlayerPrefs and reports whether more than delayInHours hours have passed
 * since UpdateTimer last stored it.
 */
using UnityEngine;

namespace BranoVex.Util
{
    public class ShowTimeInterval
    {
        const float SECONDS_IN_HOUR = 3600;

        private readonly int delayInHours;
        private readonly string playerPrefKey;

        public ShowTimeInterval(string playerPrefKey, int delayInHours)
        {
            this.delayInHours = delayInHours;
            this.playerPrefKey = playerPrefKey;
        }
        
        private int LastTime
        {
            // Defaults to 0 when never stored, so ShouldShow is true before the first UpdateTimer
            // call.
            get { return PlayerPrefs.GetInt(playerPrefKey, 0); }
            set { PlayerPrefs.SetInt(playerPrefKey, value); }
        }

        public bool ShouldShow()
        {
            int currentTime = (int)(DateUtil.CurrentEpocTimeMillis() / 1000);
            // With a delay of 24 hours, this is true once the current second exceeds LastTime +
            // 86400.
            return LastTime + (delayInHours * SECONDS_IN_HOUR) < currentTime;
        }

        public void UpdateTimer() {
            LastTime = (int) (DateUtil.CurrentEpocTimeMillis() / 1000);
        }
    }
}
