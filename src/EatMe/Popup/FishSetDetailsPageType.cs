/*
 * Three detail pages, CUSTOMIZE, FEED and STATS, valued 0 to 2.
 */
namespace EatMe.Popup
{
    public enum FishSetDetailsPageType
    {
        CUSTOMIZE,
        FEED,
        STATS,
    }
}
