/*
 * Builds the lobby's page set in Awake. It first instantiates each prefab under Resources
 * Views/LobbyPages as a child, then adds the fish collection singleton and new clans, challenge,
 * shop and friends controllers. Controllers that load their views later report through
 * OnViewLoaded, which reparents each view here. The battle and leaderboard pages are looked up by
 * pageType. Play and fish clicks, and fish or skin selection, are routed to the battle page. The
 * first ChangePage waits until loading finishes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using Calleza.Enums;
using BranoVex.Util;
using EatMe.Tutorial;
using EatMe.FishCollection;
using EatMe.Util;
using EatMe.Popup;
using EatMe.Shop;
using EatMe.Lobby;

public class LobbyPagesController : MonoBehaviour {

    public List<ILobbyPageController> pages;
    public PageType CurrentActivePage { get; private set; }

    private LobbyStartPlayPageController startPlayController;
    private LobbyTrophyController trophyController;
    private ShopController shopController;
    private FishCollectionController fishsController;
    private LobbyFriendsPageController friendsPageController;
    private LobbyClansPageController clansPageController;
    private LobbyChallengePageController challengePageController;


    public event Action OnPlayButtonClickedEvent;
    public event Action OnFishButtonClickedEvent;


    /// <summary>
    /// Width of the first page's rect, read in Start once all pages exist.
    /// </summary>
    private float pageWidth;

    #region mono events

    void Awake() {
        pages = new List<ILobbyPageController>();

        var pagesPrefab = Resources.LoadAll<GameObject>("Views/LobbyPages/").ToList();
        pagesPrefab.ForEach(go => {
            var lobbyPage = GameObjectUtil.InstantiatePrefabInChildren(gameObject, go).GetComponent<ILobbyPageController>();
            pages.Add(lobbyPage);
        });
        fishsController = Singleton<FishCollectionController>.Instance;
        fishsController.SetParent(transform);
        pages.Add(fishsController);

        clansPageController = new LobbyClansPageController();
        clansPageController.Initialize();
        clansPageController.OnViewLoaded += OnViewLoaded;
        pages.Add(clansPageController);

        challengePageController = new LobbyChallengePageController();
        challengePageController.Initialize();
        challengePageController.SetParent(transform);
        pages.Add(challengePageController);

        shopController = new ShopController();
        shopController.Initialize();
        shopController.OnViewLoaded += OnViewLoaded;
        pages.Add(shopController);

        friendsPageController = new LobbyFriendsPageController();
        friendsPageController.Initialize();
        friendsPageController.OnViewLoaded += OnViewLoaded;
        pages.Add(friendsPageController);

        // Both pages must come from the prefabs, since GetPage searches pages.
        startPlayController = GetPage(startPlayController, PageType.BATTLE);
        trophyController = GetPage(trophyController, PageType.LEADERBOARD);
        startPlayController.OnPlayButtonClickedEvent += OnPlayButtonClicked;
        Singleton<FishCollectionService>.Instance.OnSelectedFishEvent += OnChangeFish;
        Singleton<FishCollectionService>.Instance.OnSelectedSkinEvent += OnChangeFishSkin;

        startPlayController.OnFishButtonClickedEvent += OnFishButtonClicked;


    }

    private void OnViewLoaded(BasicView view) {
        view.SetParent(transform);
    }

    void Start() {
        pageWidth = (pages[0].ViewTransform as RectTransform).rect.width;

        if (Singleton<LoadingController>.Instance.isLoading) {
            // InitPage unsubscribes itself, so it runs only once.
            Singleton<LoadingController>.Instance.OnLoadingFinishedEvent += InitPage;
        }
        else {
            InitPage();
        }
    }

    private void InitPage() {
        Singleton<LoadingController>.Instance.OnLoadingFinishedEvent -= InitPage;
        ChangePage(PageType.BATTLE);
    }

    /// <summary>
    /// The reference argument only fixes T. First throws if no page has this type.
    /// </summary>
    T GetPage<T>(T reference, PageType pageType) where T : ILobbyPageController {
        return pages.First(p => p.pageType == pageType).ViewTransform.GetComponent<T>();
    }

    #endregion

    void OnFishButtonClicked() {
        if (OnFishButtonClickedEvent != null)
            OnFishButtonClickedEvent();
    }

    void OnPlayButtonClicked() {
        if (OnPlayButtonClickedEvent != null)
            OnPlayButtonClickedEvent();
    }
    /// <summary>
    /// With flag false, only the battle page is hidden. With flag true, ChangePage reapplies the
    /// current page.
    /// </summary>
    public void ShowLobby(bool flag) {
        startPlayController.ShowPage(flag && (CurrentActivePage == PageType.BATTLE));
        if (flag)
            ChangePage(CurrentActivePage);
    }

    public void ChangePage(PageType page) {
        CurrentActivePage = page;
        // Each page is shown only if its type equals the requested one.
        pages.ForEach(p => p.ShowPage(p.pageType == page));

        // CurrentActivePage stays TOURNAMENT; the local switch to LEADERBOARD makes the trophy
        // scroll enabled for both pages.
        if (page == PageType.TOURNAMENT) {
            trophyController.ShowTouramentPage();
            page = PageType.LEADERBOARD;
        }
        trophyController.EnableScrollRect(page == PageType.LEADERBOARD);
    }

    /// <summary>
    /// skinId is ignored here; the fish is looked up by fishId among the collected fish.
    /// </summary>
    protected void OnChangeFish(sbyte fishId, sbyte skinId) {
        startPlayController.ChangeFish(Singleton<FishCollectionService>.Instance.GetCollectedFish(fishId));
    }


    protected void OnChangeFishSkin(sbyte FishId, sbyte skinId) {
        BranoVex.Util.Debug.Log("changing fish skin:" + skinId);
        startPlayController.ChangeFishSkin(FishId, skinId);
    }

    public void SetDoubleCoinDayState(bool isOn) {
        startPlayController.SetDoubleCoinDayState(isOn);
    }

    public void UpdateButtonEnable(int gamesPlayed) {
        startPlayController.UpdateUnlockStatusForButton(gamesPlayed);
    }
}
