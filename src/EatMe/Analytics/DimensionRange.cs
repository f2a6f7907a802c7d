/*
 * Maps an integer to a fixed bucket label for coarse analytics values.
 */
namespace EatMe.Analytics
{
    public static class DimensionRange
    {
        /// <summary>
        /// The lower bounds are inclusive: 49 gives "10-49" and 50 gives "50-99"; negative values
        /// fall into "0-9".
        /// </summary>
        public static string ToRangedString(this int value)
        {
            if (value < 10) return "0-9";
            if (value < 50) return "10-49";
            if (value < 100) return "50-99";
            if (value < 200) return "100-199";
            if (value < 500) return "200-499";
            if (value < 1000) return "500-999";
            return "1000+";
        }
    }
}
