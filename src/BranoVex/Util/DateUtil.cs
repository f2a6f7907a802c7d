using System;

namespace BranoVex.Util
{
    /// <summary>
    /// Converts Unix epoch times (the server's timestamps) to local DateTime values.
    /// </summary>
    public static class DateUtil
    {
        private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Local time of a Unix time in milliseconds.
        /// </summary>
        public static DateTime GetDateTime(long epochMillis)
        {
            return EPOCH.AddMilliseconds(epochMillis).ToLocalTime();
        }

        /// <summary>
        /// Local time of a Unix time in seconds.
        /// </summary>
        public static DateTime GetDateTimeBySec(long epochSec)
        {
            return EPOCH.AddSeconds(epochSec).ToLocalTime();
        }

        /// <summary>
        /// The current Unix time in milliseconds.
        /// </summary>
        public static long CurrentEpocTimeMillis()
        {
            return (long) (DateTime.UtcNow - EPOCH).TotalMilliseconds;
        }
    }
}
