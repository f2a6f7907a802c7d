using BranoVex.InAppPurchase;
using BranoVex.Util;
using Calleza.Enums;
using EatMe.GameData;
using EatMe.GameMode;
using EatMe.Profile;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Shop;
using UnityEngine;

namespace EatMe.UI.Lobby_2_0
{
    /// <summary>
    /// The lobby hub LobbyController creates: it loads the pages, the top bar and the bottom bar under
    /// itself and joins them. A bottom-bar tap, or a page asked from outside through the bar, changes
    /// the page; the start page's Play opens the game-mode popup and its Fish button opens the fish
    /// page; the top bar's name opens the player's profile, its currencies the shop and its setting
    /// button the settings.
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class LobbyView : MonoBehaviour, IView
    {
        private const string PAGES_PREFAB_PATH = "Views/LobbyPagesController";
        private const string TOP_BAR_PREFAB_PATH = "Views/LobbyTopBarController";
        private const string BOTTOM_BAR_PREFAB_PATH = "Views/LobbyBottomButtonGroupController";

        private CanvasGroup canvasGroup;
        private LobbyPagesController pagesController;
        private LobbyTopBarController topBarController;
        private LobbyBottomButtonGroupController bottomButtonGroup;

        #region MonoBehaviour

        private void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();

            // The pages come first so the bars draw over them.
            pagesController = LoadPart<LobbyPagesController>(PAGES_PREFAB_PATH);
            topBarController = LoadPart<LobbyTopBarController>(TOP_BAR_PREFAB_PATH);
            bottomButtonGroup = LoadPart<LobbyBottomButtonGroupController>(BOTTOM_BAR_PREFAB_PATH);

            bottomButtonGroup.OnClickedEvent += OnPageSelected;

            pagesController.OnPlayButtonClickedEvent += OnPlayButtonClicked;
            pagesController.OnFishButtonClickedEvent += OnFishButtonClicked;

            topBarController.OnPlayerNameClickedEvent += OnPlayerNameClicked;
            topBarController.OnCoinClickedEvent += OnCoinClicked;
            topBarController.OnDiamondClickedEvent += OnDiamondClicked;
            topBarController.OnSettingClickedEvent += OnSettingClicked;

            // The start page's own locked buttons follow the games played, as the bars do.
            Singleton<PlayerGameDataService>.Instance.OnPlayerInfoUpdated += OnPlayerInfoUpdated;
            OnPlayerInfoUpdated();
        }

        private T LoadPart<T>(string path) where T : Component
        {
            return gameObject.InstantiatePrefabInChildren(Resources.Load<GameObject>(path)).GetComponent<T>();
        }

        #endregion

        private void OnPageSelected(PageType page)
        {
            pagesController.ChangePage(page);
            bottomButtonGroup.SetBottomBarState(page);
        }

        /// <summary>
        /// The game mode and the region are chosen in the popup, which then joins.
        /// </summary>
        private void OnPlayButtonClicked()
        {
            PopupController<ModeSelectionPopupController>.Instance.Show();
        }

        private void OnFishButtonClicked()
        {
            ChangePageFromOutside(PageType.FISHES);
        }

        private void OnPlayerNameClicked()
        {
            Singleton<ProfileService>.Instance.RequestProfilePopupInfo(GameDataContainer.PlayerData.PlayerId, true);
        }

        private void OnCoinClicked()
        {
            OpenShop(ShopCategoryType.COINS, AcquireItemSource.TOP_BAR_COINS);
        }

        private void OnDiamondClicked()
        {
            OpenShop(ShopCategoryType.SHELL, AcquireItemSource.TOP_BAR_SHELLS);
        }

        /// <summary>
        /// The purchase source is set after the page change, which would leave it tagged as the bottom
        /// bar's shop.
        /// </summary>
        private void OpenShop(ShopCategoryType category, AcquireItemSource source)
        {
            ChangePageFromOutside(PageType.SHOP);
            Singleton<ShopService>.Instance.SetShopListFocusTo(category);
            MonoSingleton<ServiceIAP>.Instance.SetPurchaseSource(source);
        }

        private void OnSettingClicked()
        {
            PopupController<ControllerPopupSettings>.Instance.ShowSettings();
        }

        private void OnPlayerInfoUpdated()
        {
            pagesController.UpdateButtonEnable(GameDataContainer.PlayerData.PlayerStats.gamesPlayed);
        }

        public PageType GetCurrentPage()
        {
            return pagesController.CurrentActivePage;
        }

        /// <summary>
        /// Goes through the bottom bar as a tap would, so its state and side effects follow.
        /// </summary>
        public void ChangePageFromOutside(PageType page)
        {
            bottomButtonGroup.ChangePageFromOutside(page);
        }

        /// <summary>
        /// A hidden lobby stays active, so the pages' coroutines go on; it only stops drawing and
        /// taking input.
        /// </summary>
        public void ShowLobby(bool show)
        {
            canvasGroup.alpha = show ? 1 : 0;
            canvasGroup.interactable = show;
            canvasGroup.blocksRaycasts = show;

            pagesController.ShowLobby(show);
        }

        public void UpdatePlayerCoin(long coin)
        {
            topBarController.UpdatePlayerCoin(coin);
        }

        public void SetDoubleCoinDayState(bool isOn)
        {
            pagesController.SetDoubleCoinDayState(isOn);
        }

        public void UpdatePremiumCurrency(long premiumCurrency)
        {
            topBarController.UpdatePremiumCurrency(premiumCurrency);
        }

        public void UpdateTrophies(int trophies)
        {
            topBarController.UpdateTrophies(trophies);
        }
    }
}
