namespace Calleza.Enums
{
    /// <summary>
    /// Constants to specify task refresh periods.
    /// </summary>
    public enum DailyTaskPeriod
    {
        /// <summary>
        /// DAILY is 0, WEEKLY 1 and NONE 2, so NONE is not the default value.
        /// </summary>
        DAILY,
        WEEKLY,
        NONE,
    }
}// namespace Calleza.Enums
