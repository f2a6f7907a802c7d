/*
 * Four share topics valued 0 to 3, from RegionUnlocked to FishSkinPurchased.
 */
namespace EatMe.Social
{
    public enum SocialShareSubject
    {
        RegionUnlocked,
        FishUnlocked,
        FishRankUp,
        FishSkinPurchased
    }
}
