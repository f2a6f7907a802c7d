/*
 * Names the ad formats; values follow declaration order, with Banner as 0.
 */
namespace EatMe.Ads
{
    public enum AdType
    {
        Banner,
        Interstitial,
        RewardedVideo
    }
}
