/*
 * Entry points from which the player can start acquiring currency or items.
 */
namespace BranoVex.InAppPurchase
{
    public enum AcquireItemSource
    {
        /// <summary>
        /// Values are implicit and sequential from 0, so TOP_BAR_COINS is 0 and DAILY_SHOP is 19;
        /// inserting a member shifts every later value.
        /// </summary>
        TOP_BAR_COINS,
        TOP_BAR_SHELLS,
        BOTTOM_BAR_SHOP,
        NOT_ENOUGH_INSTANT_OPEN_GAME_RESULT,
        NOT_ENOUGH_FOR_SKINS,
        NOT_ENOUGH_FISHBOWL_OPEN_NOW,
        NOT_ENOUGH_UPGRADE,
        NOT_ENOUGH_FOR_FISH_TANKS,
        NOT_ENOUGH_FOR_COIN_PACKS,
        TODAYS_SPECIAL,
        BUY_SKIN,
        FISH_UPGRADE,
        FISH_BOWL_FORCE_UNLOCK,
        FACBEOOK_CONNECT,
        FRIEND_INVITE,
        PAY_FOR_RESPAWN,
        WATCH_VIDEO,
        BUY_ITEM,
        NOT_ENOUGH_FOR_ITEMS,
        DAILY_SHOP
    }
}
