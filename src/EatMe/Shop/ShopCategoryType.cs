/*
 * Four shop categories valued 0 to 3, from DAILY_ITEM to COINS.
 */
namespace EatMe.Shop
{
    public enum ShopCategoryType
    {
        DAILY_ITEM,
        FISH_TANK,
        SHELL,
        COINS
    }
}
