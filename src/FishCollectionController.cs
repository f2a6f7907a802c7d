/*
 * Drives the lobby's fish collection page: it builds a fixed number of fish card controllers,
 * keeps them filled from FishCollectionService, and turns view clicks into centering, detail
 * popups or a fish choice. The chosen fish is held locally in selectedFishId while the page is
 * open and is only sent to the service when the page hides. The clan hat inventory is hosted under
 * the same view. The fish collection tutorial also runs here, with its steps chained through
 * OnActionDone. The grid and hat inventory are hidden while a fish detail popup is open and shown
 * again when it closes.
 */
using System.Linq;
using EatMe.Clans;
using EatMe.FishCollection;
using EatMe.GameState;
using EatMe.Popup;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI.Announcements;
using EatMe.UI.Lobby_2_0;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Util;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class FishCollectionController : SingletonController<FishCollectionController, IFishCollectionView>, ILobbyPageController
{
    /// <summary>
    /// Offset used by RegisterNewCollectableFish to fill a second card for the same fish.
    /// </summary>
    private const int MAX_ITEM_SHOWING_IN_SCROLLVIEW = 7;

    /// <summary>
    /// Sentinel meaning no fish has been chosen on this page yet; it fits in the sbyte field below.
    /// </summary>
    private const int HAS_NOT_BEEN_SET_BEFORE = -1;

    private sbyte selectedFishId = HAS_NOT_BEEN_SET_BEFORE;

    /// <summary>
    /// Number of card controllers that InitializeFishSets builds.
    /// </summary>
    private static int MAX_FISH_SET_ITEM
    {
        get { return 14; }
    }

    private FishSetController[] fishSetControllerList;

    private ClanHatInventoryController hatInventoryController;

    public Transform ViewTransform
    {
        get { return View.ViewTransform; }
    }

    public PageType pageType
    {
        get { return PageType.FISHES; }
    }

    private LobbyTutorialActionController tutorial;

    private LobbyTutorialAction tutorialAction;

    /// <summary>
    /// Records whether the page was visible at the last ShowPage call, so reopening resyncs the
    /// selection and the Android back button acts only while the page is visible.
    /// </summary>
    private bool IsPageShowing;

    /// <summary>
    /// Lets the change-fish tutorial skip its intro once the swipe step is done; it is reset on
    /// every ShowPage call.
    /// </summary>
    private bool isIntroShown = false;

    /// <summary>
    /// True while the fish detail popup is open; it keeps the hat inventory hidden if the page is
    /// shown in the meantime.
    /// </summary>
    private bool isFishSetDetailsShowing = false;

    public void ShowPage(bool flag)
    {
        // Selection is left alone until the service has a selected fish, but the view and hat
        // visibility below are still applied.
        if (Singleton<FishCollectionService>.Instance.SelectedFishSet != null)
        {
            if (flag)
            {
                // Resyncs from the service when no fish has been chosen yet or the page is
                // reopening, then centers that fish.
                if (selectedFishId == HAS_NOT_BEEN_SET_BEFORE || !IsPageShowing)
                {
                    AttemptToSetSelectedFishEvent(Singleton<FishCollectionService>.Instance.SelectedFishSet.FishId);

                    View.SetSelectedFish(selectedFishId);
                }

                foreach (var fishSetController in fishSetControllerList)
                {
                    fishSetController.ShowPage();
                }
            }
            else if (selectedFishId != HAS_NOT_BEEN_SET_BEFORE)
            {
                // Hiding the page commits the fish chosen here; FishCollectionService.SelectFish
                // sends a packet only if it differs from the current selection.
                Singleton<FishCollectionService>.Instance.SelectFish(selectedFishId);
                View.SetGridActive(true);
            }
        }
        View.SetActive(flag);
        hatInventoryController.SetActive(flag && !isFishSetDetailsShowing);

        isIntroShown = false;
        IsPageShowing = flag;
    }

    public void SetParent(Transform parent)
    {
        View.SetParent(parent);
    }

    public void ShowFeedingPopup()
    {
        OnFeedClicked(selectedFishId);
    }

    #region init

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Fish sets are built before callbacks are registered, so the card controllers exist when
        // RegisterNewCollectableFish runs. The hat inventory is then parented to the view's first
        // child.
        InitializeFishSets();

        RegisterCallbacks();

        hatInventoryController = new ClanHatInventoryController();
        hatInventoryController.Initialize();
        hatInventoryController.SetParent(ViewTransform.GetChild(0));

        MonoSingleton<ServiceBackButton>.Instance.OnAndroidBackButtonClickedEvent += OnAndroidBackClicked;
    }

    private void RegisterCallbacks()
    {
        View.OnUpdateSelectedFishEvent += OnUpdateSelectedFish;
        View.OnCenterItemMoveTweenCompletedEvent += OnCenterItemMoveTweenCompleted;
        View.OnEvloveFishIconClickedEvent += OnEvloveFishIconClicked;
        View.OnBackClickedEvent += OnBackClicked;
        View.OnFeedClickedEvent += OnFeedClicked;

        Singleton<FishCollectionService>.Instance.OnReceivedCollectableFish += RegisterNewCollectableFish;
        Singleton<FishCollectionService>.Instance.OnCollectedEvolutionCountUpdateEvent +=
            OnCollectedEvolutionCountUpdate;

        Singleton<LobbyService>.Instance.OnShowLobbyEvent += OnShowLobby;
        View.SetGridActive(true);
    }

    private void OnShowLobby(bool flag)
    {
        foreach (var fishSetController in fishSetControllerList)
        {
            fishSetController.ShowLobby(flag);
        }
    }

    private void OnRequestCloseFishSetInfoPopup()
    {
        isFishSetDetailsShowing = false;

        View.SetGridActive(true);
        hatInventoryController.SetActive(true);
        Singleton<LobbyController>.Instance.ChangePageFromOutside(PageType.FISHES);
    }

    private void RegisterNewCollectableFish(FishSet fishSet)
    {
        // Fills the card at the fish's id and, when in range, the card 7 places later. Fish 2
        // fills cards 2 and 9, while fish 7 fills only card 7, because 14 is past the last index,
        // 13.
        if (fishSet.FishId < fishSetControllerList.Length)
        {
            var fishSetController = fishSetControllerList[fishSet.FishId];
            fishSetController.UpdateFishCardDataController(fishSet);
        }

        if (fishSet.FishId + MAX_ITEM_SHOWING_IN_SCROLLVIEW < fishSetControllerList.Length)
        {
            var fishSetController = fishSetControllerList[fishSet.FishId + MAX_ITEM_SHOWING_IN_SCROLLVIEW];
            fishSetController.UpdateFishCardDataController(fishSet);
        }
    }

    private void AttemptToSetSelectedFishEvent(int fishId)
    {
        // Only owned fish can be chosen, and the id must exist in the collection because
        // GetCollectedFish otherwise returns null. The set is marked selected locally; the
        // server-side selection happens in ShowPage when the page hides.
        if (selectedFishId != fishId && Singleton<FishCollectionService>.Instance.GetCollectedFish(fishId).OwnsFish)
        {
            selectedFishId = (sbyte) fishId;
            Singleton<FishCollectionService>.Instance.GetCollectedFish(fishId).UpdateSelectedState(true);
        }
    }

    #endregion

    #region control

    private void InitializeFishSets()
    {
        fishSetControllerList = new FishSetController[MAX_FISH_SET_ITEM];
        for (int i = 0; i < fishSetControllerList.Length; i++)
        {
            FishSetController fishSetController = new FishSetController();
            fishSetControllerList[i] = fishSetController;

            RegistereFishSetListeners(fishSetController);
            fishSetController.Initialize(View.FishSetParentTransform);
        }

        View.InitializeFishSetsScrollview();
    }

    private void RegistereFishSetListeners(FishSetController fishSetController)
    {
        fishSetController.OnRequestFishSetInfoPopupEvent += OnRequestFishSetInfoPopup;
        fishSetController.OnRequestSelectFishSetEvent += OnRequestSelectFishSet;
        // The lambda captures this card's controller, so an index request fills that same card
        // with the fish at that arrival index, or with null when the index is out of range.
        fishSetController.OnRequestUpdateFishSetByIndexEvent += (int index) =>
        {
            fishSetController.UpdateFishCardDataController(Singleton<FishCollectionService>.Instance
                .GetCollectedFishByIndex(index));
        };
    }

    private void ShowFishSetInfo(FishSet fishSetSet, sbyte evolutionIndex,
        FishSetDetailsPageType page = FishSetDetailsPageType.FEED)
    {
        // Opening the popup hides the grid and hats and moves the lobby to PageType.NONE;
        // OnRequestCloseFishSetInfoPopup restores all three. A locked evolution shows
        // EVOLUTION_NOT_OWNED for an owned fish and FISH_NOT_OWNED otherwise.
        if (fishSetSet.IsEvolutionUnlocked(evolutionIndex))
        {
            isFishSetDetailsShowing = true;
            hatInventoryController.SetActive(false);


            View.SetGridActive(false);
            PopupController<FishSetDetailsPopupController>.Instance.ShowFishSetInfo(fishSetSet, evolutionIndex, page,
                OnRequestCloseFishSetInfoPopup);
            Singleton<LobbyController>.Instance.ChangePageFromOutside(PageType.NONE);
        }
        else
        {
            Singleton<ServiceAnnouncements>.Instance.ShowAnnouncement(
                fishSetSet.OwnsFish ? AnnouncementType.EVOLUTION_NOT_OWNED : AnnouncementType.FISH_NOT_OWNED);
        }
    }

    private void OnCollectedEvolutionCountUpdate(int collectedEvolutions, int totalEvolutions)
    {
        View.UpdateTopBarEvolutionsCount(collectedEvolutions, totalEvolutions);
    }

    private void OnEvloveFishIconClicked(sbyte fishId, sbyte evolution)
    {
        FishSet collectedFishSet = Singleton<FishCollectionService>.Instance.GetCollectedFish(fishId);

        // A tap on a card that is not centered only centers it; a second tap on the centered card
        // opens its details.
        if (View.IsItemAlreadyCenter(fishId))
        {
            if (collectedFishSet.IsEvolutionUnlocked(evolution))
            {
                ShowFishSetInfo(collectedFishSet, evolution);
            }
            else
            {
                Singleton<ServiceAnnouncements>.Instance.ShowAnnouncement(
                    collectedFishSet.OwnsFish ? AnnouncementType.EVOLUTION_NOT_OWNED : AnnouncementType.FISH_NOT_OWNED);
            }
        }
        else
        {
            View.SetSelectedFish(fishId);
        }
    }

    private void OnCollectEvloveFishClicked(sbyte fishId, sbyte evolution)
    {
        OnEvloveFishIconClicked(fishId, evolution);
    }

    private void OnRequestFishSetInfoPopup(int fishId)
    {
        // Card info requests always open evolution 0.
        OnEvloveFishIconClicked((sbyte) fishId, 0);
    }

    private void OnRequestSelectFishSet(int fishId)
    {
        // The same two-tap rule applies: a centered card is chosen, and OnBackClicked then returns
        // the lobby to the battle page.
        if (View.IsItemAlreadyCenter(fishId))
        {
            AttemptToSetSelectedFishEvent(fishId);

            OnBackClicked();
        }
        else
        {
            View.SetSelectedFish(fishId);
        }
    }

    private void OnUpdateSelectedFish(int fishId)
    {
        View.UpdateEvolutionPanelView(Singleton<FishCollectionService>.Instance.GetCollectedFish(fishId));
    }

    private void OnCenterItemMoveTweenCompleted(int fishId)
    {
        // The feeding tutorial takes priority over the change-fish tutorial each time centering
        // finishes.
        if (Singleton<TutorialStateService>.Instance.IsFeedingTutorialNeeded)
        {
            ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.TAP_FEED_FOOD));
        }
        else
        {
            ChangeFishTutorial();
        }
    }

    private void ChangeFishTutorial()
    {
        if (Singleton<TutorialStateService>.Instance.IsChangeFishTutorialNeeded)
        {
            // Shows the intro step until the swipe step has completed, and the tap-to-select step
            // afterwards.
            if (!isIntroShown)
            {
                ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.INTRO_FISH_COLLECTION));
            }
            else
            {
                ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.TAP_SELECT_FISH));
            }
        }
    }

    private void ShowLobbyTutorial(LobbyTutorialAction action)
    {
        tutorialAction = action;
        Debug.LogFormat("FishCollectionController.ShowLobbyTutorial : {0}", action.tutorialState);
        // The tutorial controller and its done handler are created once, and later calls reuse it
        // with the new action. tutorialAction records the step so OnActionDone knows which one
        // ended.
        if (tutorial == null)
        {
            tutorial = new LobbyTutorialActionController(action);
            tutorial.OnActionDoneEvent += OnActionDone;
        }

        tutorial.Show(action);
    }

    private void OnActionDone()
    {
        // Chains the steps: fish intro, then hat intro, then swipe, which centers another owned
        // fish. When that centering finishes, ChangeFishTutorial shows TAP_SELECT_FISH, and
        // finishing that step stores the tutorial player preference.
        switch (tutorialAction.tutorialState)
        {
            case LobbyTutorialState.INTRO_FISH_COLLECTION:
                ShowLobbyTutorial(hatInventoryController.GetLobbyTutorialAction(LobbyTutorialState
                    .INTRO_HAT_COLLECTION));
                View.SetFishSetViewSelectButtonDimOut(false);
                break;
            case LobbyTutorialState.INTRO_HAT_COLLECTION:
                ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.SWIPE_TO_CHANGE_FISH));
                break;
            case LobbyTutorialState.SWIPE_TO_CHANGE_FISH:
                isIntroShown = true;
                // Picks the first card whose fish is owned and is not the currently selected fish.
                var anotherFishSet = fishSetControllerList.FirstOrDefault(fish =>
                    fish.FishSet.OwnsFish && fish.FishSet.FishId != Singleton<FishCollectionService>.Instance
                        .SelectedFishSet.FishId);
                View.SetSelectedFish(anotherFishSet.FishSet.FishId);
                View.SetFishSetViewSelectButtonDimOut(false);
                break;
            case LobbyTutorialState.TAP_SELECT_FISH:
                MonoSingleton<EatMe.Config.ConfigService>.Instance.SetPlayerPref(EatMe.Config.ConfigNames.TUTORIAL_CHANGE_FISH, true);
                break;
        }
    }

    #endregion

    #region callbacks

    private void OnFeedClicked(int fishId)
    {
        // Feeding opens the details popup on evolution 0's FEED page, or only shows an
        // announcement when evolution 0 is locked.
        ShowFishSetInfo(Singleton<FishCollectionService>.Instance.GetCollectedFish(fishId), 0,
            FishSetDetailsPageType.FEED);
    }

    private void OnBackClicked()
    {
        // Switches to the battle page only when the lobby is on the fish page, so it does nothing
        // if another page is current.
        if (Singleton<LobbyController>.Instance.currentPage == PageType.FISHES)
        {
            Singleton<LobbyController>.Instance.ChangePageFromOutside(PageType.BATTLE);
        }
    }

    private void OnAndroidBackClicked()
    {
        // The Android back button acts only in the lobby state and only while this page is
        // visible.
        if (Singleton<GameStateService>.Instance.CurrentState == GameState.LOBBY && IsPageShowing)
        {
            OnBackClicked();
        }
    }

    #endregion
}
