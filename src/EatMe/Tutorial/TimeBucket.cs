/*
 * Seven elapsed-time buckets ordered by increasing bound, from WITHIN_5S at 0 to OVER_120S at 6.
 */
namespace EatMe.Tutorial
{
    public enum TimeBucket
    {
        WITHIN_5S,
        WITHIN_10S,
        WITHIN_20S,
        WITHIN_40S,
        WITHIN_60S,
        WITHIN_120S,
        OVER_120S,
    }
}
