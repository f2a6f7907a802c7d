using System;

namespace EatMe
{
    /// <summary>
    /// Formats remaining times for timers and countdown labels.
    /// </summary>
    public static class TimeUtil
    {
        /// <summary>
        /// Hours, minutes and seconds, e.g. 27:03:09 for 97389 seconds.
        /// </summary>
        public static string GetHMSTimeStringBySec(float sec)
        {
            TimeSpan time = TimeSpan.FromSeconds((int) sec);
            return string.Format("{0:00}:{1:00}:{2:00}", (int) time.TotalHours, time.Minutes, time.Seconds);
        }

        /// <summary>
        /// Days before the hours when there is at least one day, e.g. 1d 03:03:09 for 97389
        /// seconds; otherwise as GetHMSTimeStringBySec.
        /// </summary>
        public static string GetDayHMSTimeString(float sec)
        {
            TimeSpan time = TimeSpan.FromSeconds((int) sec);
            if (time.Days > 0)
            {
                return string.Format("{0}d {1:00}:{2:00}:{3:00}", time.Days, time.Hours, time.Minutes, time.Seconds);
            }
            return GetHMSTimeStringBySec(sec);
        }

        /// <summary>
        /// The two largest units, e.g. 1d 3h, 3h 3m or 3m 9s.
        /// </summary>
        public static string GetDHMSTimeString(int sec)
        {
            TimeSpan time = TimeSpan.FromSeconds(sec);
            if (time.Days > 0)
            {
                return string.Format("{0}d {1}h", time.Days, time.Hours);
            }
            if (time.Hours > 0)
            {
                return string.Format("{0}h {1}m", time.Hours, time.Minutes);
            }
            return string.Format("{0}m {1}s", time.Minutes, time.Seconds);
        }
    }
}
