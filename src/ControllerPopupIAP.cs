/*
 * Runs a shop popup that shows one item widget for each product whose type equals the enum's
 * default value, built from a product list passed to InitItems. Widgets are created from
 * IAPItemPrefab under ItemsParent, reused on later calls by product id, and reordered by id. Two
 * localized strings are cached in Awake, and each time the popup is enabled it picks one for the
 * video button, depending on whether a rewarded ad is ready. GetIcon and GetSticker look up
 * sprites in inspector-set config lists, and the no-ads button sends a purchase request to the
 * shared IAP service.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;
using BranoVex.Util;
using BranoVex.Audio;
using BranoVex.InAppPurchase;
using EatMe.Gifting;
using EatMe.Analytics;
using EatMe.FishCollection;
using EatMe.Ads;
using EatMe.InAppPurchase;
using EatMe.Scripts.Util;
using Calleza.Enums;
using SmartLocalization;

/// <summary>
/// Marked obsolete, so references to this popup elsewhere raise compiler warnings.
/// </summary>
[System.Obsolete]
public class ControllerPopupIAP : PopupController<ControllerPopupIAP>
{
	//		Inspector References / Editor set variables
	// ====================================================
	public GameObject IAPItemPrefab;
	public GameObject ItemsParent;
	public List<IAPItemConfig> ItemConfigs;
	public List<IAPStickerConfig> StickerConfigs;
	public Button ButtonEarnFreeCoin;
	public Button ButtonExit;
	public Text WatchVideoButtonText;
	public List<AppProduct> tempProducts;

	private string WatchVideoText;
	private string NoVideoAvailableText;

	/// <summary>
	/// Holds the widgets created so far and is kept across InitItems calls. Entries are never
	/// removed here, so a product missing from a later list keeps its old widget.
	/// </summary>
	private List<IAPItemController> Items;

	//		Public API
	// ====================================================
	protected override void Awake()
	{
		base.Awake();
		Items = new List<IAPItemController>();     
		ButtonEarnFreeCoin.onClick.AddListener(OnRequestEarnFreeCoin);
		ButtonExit.onClick.AddListener(OnCloseButtonClicked);
		Localization();
	}

	private void Localization()
	{
		WatchVideoText = LanguageManager.Instance.GetTextValue("Continue_WatchVideo");
		NoVideoAvailableText = LanguageManager.Instance.GetTextValue("Continue_NoVideoAvailable");
	}

	public override void Enable()
	{
		base.Enable();
		WatchVideoButtonText.text = MonoSingleton<AdsService>.Instance.IsRewardedVideoAdReady
				? WatchVideoText : NoVideoAvailableText;
	}

	public void InitItems(List<AppProduct> products)
	{
		foreach (var product in products)
		{
			if (product.ProductType == default(ProductType)) {

				var controller = Items.FirstOrDefault(item => item.ProductId == product.productId);
				if (controller == null)
				{
					var itemObject = Instantiate(IAPItemPrefab);
					// SetParent keeps world position by default, so scale and local position are
					// reset afterwards to place the widget at the parent's origin at unit scale.
					itemObject.transform.SetParent(ItemsParent.transform);
					itemObject.transform.localScale = Vector3.one;
					itemObject.transform.localPosition = Vector3.zero;
					controller = itemObject.GetComponent<IAPItemController>();
					Items.Add(controller);
				}
				controller.InitItem(product);
			}
		}

		// Sorting by product id and then setting sibling indexes overrides the DisplayOrder index
		// each item set in InitItem, so the final order follows ids.
		Items.Sort((a, b) => a.ProductId.CompareTo(b.ProductId));
		for (int i = 0; i < Items.Count; i++)
		{
			Items[i].transform.SetSiblingIndex(i);
		}
	}

    public Sprite GetIcon(string productId)
    {
        // Returns null when no config's computed ProductId matches.
        var config = ItemConfigs.FirstOrDefault(item => item.ProductId == productId);
        if (config != null)
        {
            return config.Icon;
        }

        return null;
    }

    public Sprite GetSticker(IAPStickerType type)
    {
        var config = StickerConfigs.FirstOrDefault(sticker => sticker.Sticker == type);
        if (config != null)
        {
            return config.Icon;     
        }

        return null;      
    }
       
    // Button callbacks
    public void OnRequestEarnFreeCoin()
    {
    }

    public void OnCloseButtonClicked()
    {
        Hide();
    }

    public void OnPurchaseNoAdsPackClicked()
    {
        MonoSingleton<ServiceIAP>.Instance.PurchaseManagedProduct(EatMeIAPService.DISABLE_ADS_PRODUCT);
        MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.ButtonTap, false);
        Singleton<AnalyticsService>.Instance.SendEvent(AnalyticEvent.ATTEMPT_BUY_NO_ADS);
    }

    public void OnWatchVideoClicked()
    {
    }

    //		Private methods
    // ====================================================

    private void OnVideoWatched()
    {

    }
}
