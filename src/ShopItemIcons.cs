/*
 * Picks the sprite for a shop product: GetShopIconSprite routes by product type to a lookup that
 * indexes one of the inspector arrays with the item id. Depending on the lookup, an out-of-range
 * id is logged and then gets the default event icon, null, or the first item icon; unknown product
 * types get null. The banner getters use the same bounds check and return null on a miss.
 */
using System;
using UnityEngine;
using BranoVex.Util;
using Calleza.Enums;
using Debug = BranoVex.Util.Debug;

public class ShopItemIcons : MonoBehaviour
{
    public Sprite[] EventItemIcons;
    public Sprite DefaultEventItemIcon;
    public Sprite[] SeaShellIcons;
    public Sprite[] CoinIcons;
    public Sprite[] ItemIcons;
    public Sprite[] ResourceIcons;
    public Sprite TicketeIcon;
    public Sprite[] packageBanners;    
    public Sprite[] packageSmallBanners;
    public Sprite[] tankBanners;

    public Sprite GetShopIconSprite(ProductType itemType, int itemId)
    {
        switch (itemType)
        {
            case ProductType.RESERVED_1:
                return GetEventItemIcon(itemId);
            case ProductType.PREMIUM_CURRENCY:
                return GetSeaShellIcon(itemId);
            case ProductType.CHIPS:
                return GetChipsIcon(itemId);
            case ProductType.ITEM:
                return GetShopIcon(itemId);
            default:
                return null;
        }
    }

    private Sprite GetEventItemIcon(int itemId)
    {
        var index = itemId;
        // A miss here is logged only at info level, and it still returns a sprite,
        // DefaultEventItemIcon.
        if (index >= 0 && index < EventItemIcons.Length)
        {
            return EventItemIcons[index];
        }

        Debug.LogFormat("==== GetEventItemIcon Failed ! ItemId:{0} Index:{1} Length:{2}", itemId, index, EventItemIcons.Length);
        return DefaultEventItemIcon;
    }

    private Sprite GetSeaShellIcon(int itemId)
    {
        if (itemId >= 0 && itemId < SeaShellIcons.Length)
        {
            return SeaShellIcons[itemId];
        }
        else
        {
            Debug.LogWarningFormat("==== GetSeaShellIcon Failed ! ItemId:{0} Length:{1}", itemId, SeaShellIcons.Length);
            return null;
        }
    }

    private Sprite GetChipsIcon(int itemId)
    {
        if (itemId >= 0 && itemId < CoinIcons.Length)
        {
            return CoinIcons[itemId];
        }
        else
        {
            Debug.LogWarningFormat("==== GetChipsIcon Failed ! ItemId:{0} Length:{1}", itemId, CoinIcons.Length);
            return null;
        }
    }

    private Sprite GetShopIcon(int itemId)
    {
        try
        {
            if (itemId == 3000)
            {
                return TicketeIcon;
            }
            // Id 0 fails this test but still ends up at ItemIcons[0] through the fallback.
            if (itemId > 0 && itemId < ItemIcons.Length)
            {
                return ItemIcons[itemId];
            }
            // Ids from 1000 upward index ResourceIcons at id - 1000, so 1002 gives
            // ResourceIcons[2]; because the ItemIcons test runs first, an id reaches this branch
            // only when it is at least ItemIcons.Length.
            if (itemId >= 1000 && itemId - 1000 < ResourceIcons.Length)
            {
                return ResourceIcons[itemId - 1000];
            }
        }
        catch (Exception e)
        {
            // Any exception here, such as one from an unassigned array, is logged and then handled
            // like an out-of-range id.
            Debug.LogErrorFormat("=== Invalid item {0} icon - error {1}",itemId, e.Message);
        }
        Debug.LogWarningFormat("==== Givan item id out of index : {0}, return default item icon instead. ====", itemId);
        // ItemIcons must hold at least one sprite, because every miss ends on index 0.
        return ItemIcons[0];
    }

    public Sprite GetTankBanner(int index)
    {
        if(index >= 0 && index < tankBanners.Length)
            return tankBanners[index];
        return null;
    }

    public Sprite GetPackageBanner(int index)
    {
        if (index >= 0 && index < packageBanners.Length)
            return packageBanners[index];
        return null;
    }

    public Sprite GetPackageSmallBanner(int index)
    {
        if (index >= 0 && index < packageSmallBanners.Length)
            return packageSmallBanners[index];
        return null;
    }
}
