/*
 * Builds a shop page from four item grids and two free-coin buttons, and re-raises their clicks as
 * its own events. Awake hooks every grid's purchase event, creates the tooltip bubble, sets
 * localized texts and runs Init, in that order. UpdateItems splits items by product type across
 * three grids, while daily items arrive separately. Scrolling to a section waits until Start has
 * run.
 */
using UnityEngine;
using UnityEngine.UI;
using Calleza.Enums;
using System.Collections.Generic;
using System.Linq;
using System;
using EatMe;
using EatMe.Shop;
using EatMe.Scripts.Util;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using EatMe.Tutorial;
using EatMe.UI.Bubble;

[Obsolete("LobbyShopView has been obsoleted. use ShopView instead")]
public class LobbyShopView : MonoBehaviour, IShopView, IGetLobbyTutorialAction
{
    public Text GetFreeCoinTitle;

    public Text VideoText;
    public Text TapjoyText;

    public Button GetFreeCoinByVideoBtn;
    public Button GetFreeCoinByTapjoyBtn;

    public Text ShopListFishBowlTitle;
    public Text ShopListSeaShellTitle;
    public Text ShopListCoinTitle;

    public Text ShopListDailyItemTitle;

    public GameObject ShopShellLine;

    public LobbyShopItemGrid DailyItemGrid;
    public LobbyShopItemGrid FishBowlGrid;
    public LobbyShopItemGrid SeaShellsGrid;
    public LobbyShopItemGrid CoinsGrid;

    
    public RectTransform dynamicHeightLayout;
    public RectTransform SeaShellLine;
    public RectTransform CoinLine;

    public event Action OnRequestGetFreeCoinByVideo;
    public event Action OnRequestGetFreeCoinByTapjoy;

    /// <summary>
    /// Set in Start; SetShopListFocusTo checks it before moving the layout.
    /// </summary>
    protected bool isStartInited = false;
    /// <summary>
    /// Holds the latest requested focus, so a deferred retry applies whichever type was asked for
    /// last.
    /// </summary>
    protected ProductType focusType;
    public event Action<string> OnRequestPurchaseItem;
    public event Action OnShowShopPageEvent;

    private string videoString;
    private string noVideoString;

    private BubbleMsgController bubble;

    private List<ScrollRect> scrollRectList;
    
    private void Awake()
    {
        DailyItemGrid.OnPurchasedEvent += OnRequestPurchaseProduct;
        FishBowlGrid.OnPurchasedEvent += OnRequestPurchaseProduct;
        SeaShellsGrid.OnPurchasedEvent += OnRequestPurchaseProduct;
        CoinsGrid.OnPurchasedEvent += OnRequestPurchaseProduct;
        // The bubble must exist before Localization and Init, which set its text and hide it.
        bubble = new BubbleMsgController();
        bubble.SetParent(this.transform);
        Localization();

        GetFreeCoinByVideoBtn.onClick.AddListener(OnVideoClicked);
        GetFreeCoinByTapjoyBtn.onClick.AddListener(OnTapjoyClicked);
        Init();
    }

    private void Start()
    {
        isStartInited = true;
    }

    private void Localization()
    {
        ShopListFishBowlTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ShopListTitle_FishBowl");
        ShopListSeaShellTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ShopListTitle_SeaShell");
        ShopListCoinTitle.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ShopListTitle_Coin");

        videoString = SmartLocalization.LanguageManager.Instance.GetTextValue("ShopButton_Video");
        noVideoString = SmartLocalization.LanguageManager.Instance.GetTextValue("Continue_NoVideoAvailable");
        TapjoyText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("ShopButton_Tapjoy");
        bubble.SetText(SmartLocalization.LanguageManager.Instance.GetTextValue("shop_daily_tooltip"));
    }

    /// <summary>
    /// All four grids funnel into this one handler, so listeners see a single purchase event
    /// whichever grid it came from.
    /// </summary>
    private void OnRequestPurchaseProduct(string productId)
    {
        if (OnRequestPurchaseItem != null)
            OnRequestPurchaseItem(productId);
    }

    private void Init()
    {
        // The sea shell section and its line show only when the shop is supported.
        ShopShellLine.SetActive(ShopService.IsShopSupported);
        SeaShellsGrid.gameObject.SetActive(ShopService.IsShopSupported);
        bubble.Show(false);
        // Passing true also collects scroll rects on inactive children, so EnableScrollRect
        // reaches every one of them.
        scrollRectList = GetComponentsInChildren<ScrollRect>(true)
                               .ToList();
    }

    public void UpdateItems(ShopItem[] items)
    {
        // Only CHEST, PREMIUM_CURRENCY and CHIPS items are shown here; items of any other type in
        // the array are left out.
        var fishBowlItems = items.Where(item => item.itemType == ProductType.CHEST).ToList();
        var seaShellItems = items.Where(item => item.itemType == ProductType.PREMIUM_CURRENCY).ToList();
        var coinItems = items.Where(item => item.itemType == ProductType.CHIPS).ToList();

        FishBowlGrid.UpdateItems(fishBowlItems.ToArray());
        SeaShellsGrid.UpdateItems(seaShellItems.ToArray());
        CoinsGrid.UpdateItems(coinItems.ToArray());
    }

    public void UpdateDailyItems(ShopItem[] items)
    {
        // Daily items bypass the type filter and go straight to the daily grid.
        DailyItemGrid.UpdateItems(items);
    }

    public void SetVideoAvailable(bool videoAvailable)
    {
        GetFreeCoinByVideoBtn.interactable = videoAvailable;
        // A disabled video button shows the no-video text loaded in Localization.
        VideoText.text = videoAvailable ? videoString : noVideoString;
    }

    private void OnVideoClicked()
    {
        if (OnRequestGetFreeCoinByVideo != null)
            OnRequestGetFreeCoinByVideo();
    }

    private void OnTapjoyClicked()
    {
        if (OnRequestGetFreeCoinByTapjoy != null)
            OnRequestGetFreeCoinByTapjoy();
    }

    public void SetShopListFocusTo(ProductType type)
    {
        focusType = type;

        if (isStartInited)
        {
            switch (type)
            {
                // Negating the line's y moves the layout by that line's offset, so a CoinLine at y
                // -800 sets the layout to y 800. Any other type leaves the position alone.
                case ProductType.CHIPS:
                    ((RectTransform)dynamicHeightLayout.transform).anchoredPosition = new Vector2(0, -CoinLine.anchoredPosition.y);
                    break;
                case ProductType.PREMIUM_CURRENCY:
                    ((RectTransform)dynamicHeightLayout.transform).anchoredPosition = new Vector2(0, -SeaShellLine.anchoredPosition.y);
                    break;
            }
        }
        else
        {
            // Before Start, a repeating task reapplies the stored focus once isStartInited is set
            // and returns false from then on.
            MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(() =>
            {
                if (isStartInited)
                    SetShopListFocusTo(focusType);
                return !isStartInited;
            }, 0L, false);
        }
    }

    public void UpdateDailyItemTimer(long sec)
    {
        // The long count is passed on as a float, and the result fills the format slot of the
        // localized daily title.
        string timeString = GetTimeString(sec);

        ShopListDailyItemTitle.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("ShopListTitle_DailyItem"), timeString);
    }

    protected string GetTimeString(float sec)
    {
        // 3725 seconds gives 1 hour, 2 minutes and 5 seconds and prints "1h 2mins", dropping the
        // seconds. 3605 prints "1h 5s", 125 prints "2mins 5s" and 0 prints "0s".
        int hour = Mathf.FloorToInt(sec / 60 / 60);
        int min = Mathf.FloorToInt(sec / 60 % 60);
        int secInt = Mathf.FloorToInt(sec % 60);

        if (hour > 0)
        {
            if (min > 0)
                return string.Format("{0}h {1}mins", hour, min);
            else if (secInt > 0)
                return string.Format("{0}h {1}s", hour, secInt);
            else
                return string.Format("{0}h", hour);
        }

        if (min > 0)
        {
            if (secInt > 0)
                return string.Format("{0}mins {1}s", min, secInt);
            else
                return string.Format("{0}mins", min);
        }
        return string.Format("{0}s", secInt);
    }

    public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
    {
        return DailyItemGrid.GetLobbyTutorialAction(state);
    }
    public void EnableScrollRect(bool flag)
    {
        // Relies on Init having filled scrollRectList. The show-page event fires only when
        // enabling.
        scrollRectList.ForEach((scoll) => scoll.enabled = flag);
        if (flag && OnShowShopPageEvent != null)
            OnShowShopPageEvent();
    }
}
