namespace EatMe.Ads
{
    /// <summary>
    /// How a shown ad ended; Missed means no ad was ready to show.
    /// </summary>
    public enum AdResult
    {
        Failed,
        Skipped,
        Finished,
        Missed
    }
}
