/*
 * Connects a fish set info view to FishCollectionService. It subscribes to the view's events once,
 * in the constructor, and forwards breeding, speed-up, collect and skin actions to the service,
 * then redraws the view. Show swaps the OnUpdated subscription over to the newly shown set, so
 * changes to that set redraw the view. It also runs a lobby tutorial chain: tap customize, then
 * the skin intro, then tap the skin icon. OnActionDone advances this chain and marks it finished
 * when the last step is done. Most handlers read fishSetSet without a null check, so Show must run
 * before the view raises events.
 */
using EatMe.UI.Announcements;
using BranoVex.Util;
using System;
using EatMe.Popup;
using EatMe.FishCollection;
using BranoVex.InAppPurchase;
using EatMe.Tutorial;
using EatMe.GameData;
using EatMe.Scripts.Util;
using Spine.Unity;
using SmartLocalization;
using EatMe.Config;

namespace EatMe.FishBowl
{
    public class FishSetInfoController : Controller<IFishSetInfoView>
    {
        /// <summary>
        /// The set currently shown. It is null until the first Show and is replaced on each later
        /// Show.
        /// </summary>
        private FishSet fishSetSet;
        
        /// <summary>
        /// Tutorial controllers are created lazily, one for callout actions and one for all other
        /// types, and are reused for later steps.
        /// </summary>
        private LobbyTutorialActionController callout;
        private LobbyTutorialActionController tutorial;
        /// <summary>
        /// The most recent action passed to ShowLobbyTutorial. OnActionDone reads its state to
        /// choose the next step.
        /// </summary>
        private LobbyTutorialAction tutorialAction;
        
        public event Action OnRequestClose;
        public bool IsShowing { get; private set; }

        /// <summary>
        /// Set to true when the customize button is clicked; nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool IsShowingSkinPanel { get; set; }

        public FishSetInfoController(IFishSetInfoView view)
        {
            View = view;
            // Each handler is added once per controller. Registering again would make each click
            // call the service twice.
            RegisterCallbacks();
        }

        public override void Initialize()
        {            
        }

        private void RegisterCallbacks()
        {
            View.OnClickSkin += (skinId) =>
            {
                Singleton<FishCollectionService>.Instance.SelectSkin(fishSetSet.FishId, skinId);
            };

            View.OnRequestClose += Hide;
            View.OnRequestStartBreedingEvent += RequestStartBreeding;
            View.OnRequestSpeedupBreedingEvent += RequestSpeedupBreeding;
            View.OnRequestCollectEvent += RequestCollect;
            View.OnSelectFishModelEvent += RequestSelectFishModel;
            View.OnBonusClickedEvent += RequestOpenBonusPopup;
            View.OnStatiticClickedEvent += RequestOpenStatiticPopup;
            View.OnCustomizeClickedEvent += OnSwitchToSkinPanel;
        }

        public void Hide()
        {
            // The close event is raised before IsShowing is cleared. The set's OnUpdated
            // subscription is left in place, so set updates still redraw the view.
            if (OnRequestClose != null)
            {
                OnRequestClose();
            }
            IsShowing = false;
        }

        private void RequestStartBreeding(sbyte evolutionId)
        {
            Singleton<FishCollectionService>.Instance.StartBreeding(fishSetSet.FishId, evolutionId);
        }

        public void Show(FishSet fishSetSet, int selectedEvolution)
        {
            // Removing the previous handler stops the old set from redrawing this view. Showing
            // the same set again removes the handler and adds it back, which leaves exactly one
            // subscription.
            if (this.fishSetSet != null)
            {
                this.fishSetSet.OnUpdated -= OnFishUpdated;
            }

            this.fishSetSet = fishSetSet;

            this.fishSetSet.OnUpdated += OnFishUpdated;

            UpdateView(selectedEvolution);
            LobbyTutorial();
            IsShowing = true;
        }

        private void OnFishUpdated()
        {
            Debug.Log("=== FishSetInfoController OnFishUpdated ===");
            // This redraws at the evolution the view currently has selected, not the one
            // originally passed to Show, so the user's selection is kept.
            UpdateView(View.SelectedEvolutionId);
        }

        private void UpdateView(int selectedEvolution)
        {
            Debug.LogFormat("=== UpdateView {0} ===", selectedEvolution);
            View.UpdateFishSetInfo(fishSetSet, selectedEvolution);
        }

        private void RequestCollect(sbyte evolutionId)
        {
            Singleton<FishCollectionService>.Instance.ClaimEvolution(fishSetSet.FishId, evolutionId);

            View.UpdateFishSetInfo(fishSetSet, evolutionId);
        }

        private void RequestSpeedupBreeding(sbyte evolutionId)
        {
            if (fishSetSet != null)
            {
                // The cost is derived from the remaining breeding time. The same remainingTimeInMs
                // is passed to SpeedupBreeding below, so the time sped up matches the cost that
                // was checked.
                long remainingTimeInMs = fishSetSet.GetEvolutionInfo(evolutionId).TimeRemainingMs;
                int cost = Singleton<FishCollectionService>.Instance.GetCostToSpeedupBreeding(remainingTimeInMs);

                if (Singleton<PlayerGameDataService>.Instance.EnoughPremiumCurrency(cost))
                {
                    Singleton<FishCollectionService>.Instance.SpeedupBreeding(fishSetSet.FishId, evolutionId, remainingTimeInMs);

                    if (View != null)
                    {
                        View.UpdateFishSetInfo(fishSetSet, evolutionId);
                    }
                    else
                        Debug.LogWarning("RequestSpeedupBreeding - Try to UpdateFishSetInfo but View is NULL for somereason");
                }
                else
                {
                    // When the player is short of premium currency, nothing is sent to the
                    // service; a diamond shortage popup is shown instead.
                    PopupController<NotEnoughCurrencyPopupController>.Instance.ShowNotEnoughPopup(CurrencyType.DIAMOND, AcquireItemSource.NOT_ENOUGH_FISHBOWL_OPEN_NOW);
                }
            }
            else
                Debug.LogWarning("RequestSpeedupBreeding but fishSet is NULL for somereason");
        }

        private void RequestSelectFishModel(sbyte evolutionId)
        {
            // An evolution can be selected only after at least one of its parts has been found.
            // Selecting it re-runs Show, which resubscribes, redraws and rechecks the tutorial.
            if (fishSetSet.GetEvolutionInfo(evolutionId).HasFoundAnyParts())
            {
                Show(fishSetSet, evolutionId);
            }
            else
            {
                Singleton<ServiceAnnouncements>.Instance.ShowAnnouncement(AnnouncementType.EVOLUTION_NOT_OWNED);
            }
        }

        private void RequestOpenBonusPopup()
        {
            PopupController<BonusPopupController>.Instance.ShowBonusPopup(fishSetSet.GetBonuses());
        }

        private void RequestOpenStatiticPopup()
        {
            PopupController<FishInfoPopupController>.Instance.ShowFishInfoPopup(fishSetSet);
        }

        private void LobbyTutorial()
        {
            // The tutorial starts only when the skin tooltip config is on and the customize
            // callout has not yet been marked done.
            if (MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TUTORIAL_QUEST_SKIN_TOOLTIP) &&
                !MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.TUTORIAL_FISHSETINFO_TAP_CUSTOMIZE_CALLOUT))
            {
                ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.TAP_CUSTOMIZE));
            }
        }

        private void ShowLobbyTutorial(LobbyTutorialAction action)
        {
            tutorialAction = action;

            if (action != null)
            {
                // CALLOUT actions go to the callout controller and every other type goes to the
                // tutorial controller. A null action shows nothing, but it still replaces
                // tutorialAction.
                if (action.actionType == LobbyTutorialActionType.CALLOUT)
                {
                    callout = ShowLobbyTutorial(callout);
                }
                else
                {
                    tutorial = ShowLobbyTutorial(tutorial);
                }
            }
        }

        private LobbyTutorialActionController ShowLobbyTutorial(LobbyTutorialActionController controller)
        {
            // The first call creates the controller with the current action and hooks
            // OnActionDone. Later calls reuse it and pass the new action to Show.
            if (controller == null)
            {
                controller = new LobbyTutorialActionController(tutorialAction);
                controller.OnActionDoneEvent += OnActionDone;
            }
            controller.Show(tutorialAction);

            return controller;
        }

        private void OnActionDone()
        {
            // Each finished step requests the next one from the view.
            switch (tutorialAction.tutorialState)
            {
                case LobbyTutorialState.TAP_CUSTOMIZE:
                    ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.INTRO_FISH_SKIN));
                    break;

                case LobbyTutorialState.INTRO_FISH_SKIN:
                    ShowLobbyTutorial(View.GetLobbyTutorialAction(LobbyTutorialState.TAP_SKIN_ICON));
                    break;

                case LobbyTutorialState.TAP_SKIN_ICON:
                    // After the last step, this stores the same config name that LobbyTutorial
                    // checks, so the chain does not start again.
                    MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.TUTORIAL_FISHSETINFO_TAP_CUSTOMIZE_CALLOUT, true);
                    break;
            }
        }

        private void OnSwitchToSkinPanel()
        {
            IsShowingSkinPanel = true;
        }
    }
}
