/*
 * A ShopItem for the daily shop that records whether it was already bought. For fish items it
 * takes a fish type from the item id and uses it for the display name and the purchase check.
 */
using BranoVex.Util;
using EatMe.FishCollection;
using Calleza.Packets;
using Calleza.Enums;
using EatMe.Character;

public class DailyShopItem : ShopItem
{
    public bool AlreadyBought = false;

    public override string ItemDisplayName
    {
        get
        {
            if (itemType == ProductType.FISH)
            {
                // Integer division, so ItemId 37 gives fish type 3. The name key is "FishSetName_"
                // plus that FishType's name.
                var fishType = ItemId/10;
				return SmartLocalization.LanguageManager.Instance.GetTextValue(string.Format("FishSetName_"+(FishType)fishType));
            }
            return base.ItemDisplayName;
        }
    }
    public override bool CanBuy()
    {
        if (itemType == ProductType.FISH)
        {
			var fishType = ItemId/10;

			var fishSet = Singleton<FishCollectionService>.Instance.GetCollectedFish(fishType);
            if(fishSet != null)
            {
                // A collected fish stays unbuyable once its evolution is unlocked. If the
                // collection has no entry for it, only AlreadyBought decides.
                return !AlreadyBought && !fishSet.IsEvolutionUnlocked(fishType);
            }
        }

        return !AlreadyBought;
    }

}
