/*
 * Shows one shop entry and turns a button press into a purchase request for its ProductId. SetItem
 * stores the ShopItem and then fills the title, icon, amount, price, offer tag and daily-item
 * state from it. lastPurchaseStatus carries over between SetPrice calls, so the price text bounces
 * in only when the already-bought state changes.
 */
using UnityEngine;
using Debug = UnityEngine.Debug;
using System;
using System.Linq;
using Calleza.Enums;
using TMPro;
using BranoVex.Util;
using EatMe.FishBowl;
using EatMe.Character;
using EatMe.Scripts.Util;
using EatMe.Config;
using EatMe.Tutorial;
using EatMe.UI.Bubble;

public class LobbyShopItemView : MonoBehaviour, IShopItemView, IGetLobbyTutorialAction
{
    public UnityEngine.UI.Text titleText;
    public UnityEngine.UI.Image icon;
    public UnityEngine.UI.Image itemBG;
    public TextMeshProUGUI priceText;
    public Color priceNormalColor;
    public Color priceNotEnoughColor;
    public UnityEngine.UI.Button button;

    //For Unity Editor(Inspector)
    public ShopItem Item;
    public TextMeshProUGUI AmountText;
    public FishIcon fishIcon;
    public BubbleMsgViewData bubbleData;
    public UnityEngine.UI.Shadow titleShadow;
    public FishBowlImageView fishBowlImageView;

    public RectTransform offerTag;
    public TextMeshProUGUI offerText;
    public TextMeshProUGUI offerExtraText;

    public Transform parent;

    private Color saleColor = Color.yellow;
    private Color dimColor = Color.gray;
    /// <summary>
    /// Starts true, so the first SetPrice animates when the item is not already bought and does not
    /// animate when it is.
    /// </summary>
    private bool lastPurchaseStatus = true;

    public Color offerYellow;
    public Color offerGreen;

    public CanvasGroup fullTicketCanvas;
    public TextMeshProUGUI fullTicketText;

    public IconScaleData[] iconScaler;

    /// <summary>
    /// True only for a DailyShopItem whose CanBuy returns false; every other item reads as not
    /// bought.
    /// </summary>
    public bool IsItemAlreadyBought { get { return Item is DailyShopItem && !Item.CanBuy(); } }
    /// <summary>
    /// Indexed by ItemId minus 1, so chest ids 1 to 7 map to these rarities in this order.
    /// </summary>
    static FishBowlRarity[] raritiess = new FishBowlRarity[] {
      FishBowlRarity.COMMON,
      FishBowlRarity.UNCOMMON,
      FishBowlRarity.RARE,
      FishBowlRarity.EPIC,
      FishBowlRarity.GIANT_TANK,
      FishBowlRarity.MAGICAL_TANK,
      FishBowlRarity.SUPER_MAGICAL_TANK,
    };
    public event Action<string> OnRequestPurchaseItem;
    /// <summary>
    /// Sets up the parts that do not depend on the item, once. The title shadow starts hidden.
    /// </summary>
    private void Awake()
    {
        button.onClick.AddListener(OnButtonClicked);
        fishIcon.PlayAnimation(false);
        titleShadow.enabled = false;
        offerExtraText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ShopItem_extra");
        fullTicketText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("ITEM_EXCEED_MAXIMUM_CAPACITY"), SmartLocalization.LanguageManager.Instance.GetTextValue("Ticket"));
    }

    public void SetItem(ShopItem item)
    {
        // Item is set before the helpers run because SetAmount, SetItemIcon and SetPrice read it,
        // not just their arguments.
        this.Item = item;
        SetTitle(item.ItemDisplayName);
        SetItemIcon(item.itemType, item.ItemId, item.ItemRarity);
        SetAmount(item.ItemExtraValue);
        SetPrice(item.NewPrice < item.ItemPrice);

        if (item.itemType == ProductType.ITEM || item.itemType == ProductType.CHEST || item.itemType == ProductType.PREMIUM_CURRENCY)
        {
            SetOfferTag(item.CountMod);
        }
        // Only daily items touch the button and the title shadow; other items leave them as they
        // were.
        if (Item is DailyShopItem)
        {
            button.interactable = Item.IsPurchasable;
            titleShadow.enabled = !Item.IsPurchasable;
        }
    }

    public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
    {
        return new LobbyTutorialAction(LobbyTutorialActionType.TOOLTIP, bubbleData, state);
    }

    protected void SetOfferTag(float val)
    {
        bool perc = MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.SHOP_ENABLE_PERSENTAGE);
        // val is CountMod. For example, 1.33 gives percent 33, shown as "33%" or "33" depending on
        // the config flag, in green, while 1.5 gives 50 in yellow. At 1 or less the tag is hidden,
        // but its text is still set.
        float percent = Mathf.Round((val - 1f) * 100f);
        offerTag.gameObject.SetActive(val > 1);
        offerText.text = String.Format(perc ? "{0}%" : "{0}", percent);
        offerText.color = (percent == 33f || percent == 83f) ? offerGreen : offerYellow;
    }

    protected void SetAmount(int amount)
    {
        // A view without AmountText skips this. Otherwise the amount shows only for ITEM,
        // PREMIUM_CURRENCY and tournament tickets, and only when it is above zero.
        if (this.AmountText != null)
        {
            if (Item.itemType == ProductType.ITEM || Item.itemType == ProductType.PREMIUM_CURRENCY || Item.IsTournamentTicket) 
            {
                this.AmountText.text = (amount > 0) ? amount.ToString() : string.Empty;
            }
            else
            {
                this.AmountText.text = string.Empty;
            }
        }
    }

    protected void SetTitle(string title)
    {
        titleText.text = title;
    }
    protected FishBowlRarity GetFishBowlRarityByItemId(int ItemId)
    {
        // ItemId 3 gives index 2 and RARE. Ids 0 or 8 fall outside the table, so they log a
        // warning and return COMMON.
        int index = ItemId - 1;

        if (index >= 0 && index < raritiess.Length)
            return raritiess[index];

        Debug.LogWarningFormat("== Convert ItemId({0}) to FishBowlRarity Failed. Retuen Common insted", ItemId);

        return raritiess[0];
    }

    bool IsTicket(int itemId)
    {
        return itemId == Mathf.FloorToInt(3000f);
    }

    protected void SetItemIcon(ProductType itemType, int itemId, Rarity rarity)
    {
        itemBG.gameObject.SetActive(itemType == ProductType.ITEM && !IsTicket(itemId));
        if (itemType == ProductType.SKIN)
        {
            // Skin ids pair up per fish: id 5 gives fish 2 with addition 1, and id 6 gives fish 2
            // with addition 2.
            int fishId = (itemId - 1) / 2;
            int addition = (itemId - 1) % 2 + 1;
            fishIcon.SetFish((FishType)fishId, 0, addition);
        }
        else if(itemType == ProductType.FISH)
        {
            // The digits above the last give the fish type and the last digit gives the evolution
            // level, so id 43 gives fish type 4 at level 3.
            int fishTypeValue = itemId / 10;
            sbyte evolutionLevel = (sbyte)(itemId % 10);
            fishIcon.SetFish((FishType)fishTypeValue, evolutionLevel, 0);
        }
        else if (itemType == ProductType.CHEST)
        {
            fishBowlImageView.UpdateImage(GetFishBowlRarityByItemId(itemId), -1);
        }
        else
        {
            Sprite sprite = GetItemIconSprite(itemType, itemId);
            if (itemType == ProductType.ITEM)
            {
                itemBG.sprite = GetPartsBGSprite(rarity);
            }
            icon.sprite = sprite;

            // Uses the first iconScaler entry matching both type and id, or a scale of 1 when none
            // matches, which resets any scale left by a previous item.
            var s = iconScaler.FirstOrDefault((data) => data.protectType == itemType && data.itemId == itemId);
            icon.transform.localScale = Vector3.one * (s != null ? s.scale : 1f);

        }
        // Exactly one of the icon, the fish icon or the bowl image ends up shown for each type,
        // and the fish icon is unloaded for the types that do not use it.
        icon.enabled = itemType != ProductType.SKIN && itemType != ProductType.CHEST && itemType != ProductType.FISH;
        fishIcon.gameObject.SetActive(itemType == ProductType.SKIN || itemType == ProductType.FISH);
        if (itemType != ProductType.SKIN && itemType != ProductType.FISH)
        {
            fishIcon.UnloadFishIcon();
        }
        fishBowlImageView.gameObject.SetActive(itemType == ProductType.CHEST);

        if (Item is DailyShopItem)
        {
            icon.color = Item.IsPurchasable ? Color.white : dimColor;
        }
    }

    protected Sprite GetItemIconSprite(ProductType itemType, int itemId)
    {
        return Singleton<ResourcesService>.Instance.GetShopItemIcon(itemType, itemId);
    }

    private Sprite GetPartsBGSprite(Rarity type)
    {
        return Singleton<ResourcesService>.Instance.GetItemBGSprite(type);
    }

    protected void SetPrice(bool isOnSale)
    {
        if (IsItemAlreadyBought)
        {
            priceText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ALREADY_BOUGHT");
        }
        else if (Item.IsExceedMaximumCapacity)
        {
            priceText.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("ITEM_EXCEED_MAXIMUM_CAPACITY"), SmartLocalization.LanguageManager.Instance.GetTextValue("Ticket"));
        }
        else
        {
            priceText.text = Item.PriceString;
        }

        // The price text bounces in from zero scale when the already-bought state differs from the
        // last call, for example when the last value was false and the current one is true.
        if ((!lastPurchaseStatus == IsItemAlreadyBought))
        {
            priceText.transform.localScale = Vector3.zero;
            iTween.ScaleTo(priceText.gameObject, iTween.Hash("scale", Vector3.one, "easetype", iTween.EaseType.easeOutBounce, "time", 1f));
        }
        // When over capacity, the full-ticket canvas fades in and replaces the price text.
        fullTicketCanvas.alpha = Item.IsExceedMaximumCapacity ? 1 : 0;
        priceText.enabled = !Item.IsExceedMaximumCapacity;
        lastPurchaseStatus = IsItemAlreadyBought;
        // Real-money prices are always white. Other currencies get the sale or normal color only
        // when the item is purchasable and affordable, and the not-enough color otherwise.
        priceText.color =
            Item.PriceCurrency == CurrencyType.REAL_MONEY ?
              Color.white
              : (Item.IsPurchasable && Item.IsEnoughPrice ? (isOnSale ? saleColor : priceNormalColor) : priceNotEnoughColor);
    }

    private void OnButtonClicked()
    {
        if (OnRequestPurchaseItem != null)
            OnRequestPurchaseItem(Item.ProductId);
    }
}
