/*
 * Shows the popup for one fish bowl and turns the view's requests into FishBowlService calls.
 * ShowFishBowlPopup binds the bowl, subscribes to its time and update events and builds a
 * FishBowlPopupTemplate for the view to read; Hide unbinds all of it, so each show pairs with one
 * hide. Force open checks premium currency first, the ad speed-up waits for the rewarded-video
 * result, and the lobby tutorial points the player at the unlock or force-open step for tutorial
 * bowls.
 */
using BranoVex.Util;
using EatMe.Config;
using BranoVex.InAppPurchase;
using EatMe.Tutorial;
using EatMe.Scripts.Util;
using Calleza.Packets;
using EatMe.Ads;
using Calleza.Enums;
using EatMe.GameData;

namespace EatMe.FishBowl
{
    public class FishBowlPopupController : PopupViewController<FishBowlPopupController, IFishBowlPopupView>
    {
        private FishBowl fishBowl;
        private FishBowlPopupTemplate template;
		private bool showingLobbyTutorialPopup = false;
		private LobbyTutorialActionController tutorialAction;

        /// <summary>
        /// View events are subscribed once for the controller's lifetime; bowl events are bound on
        /// each show instead.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            View.OnRequestForceOpen += OnRequestForceOpenFishBowl;
            View.OnRequestUnlock += OnRequestStartUnlockingFishBowl;
            View.OnRequestClose += Hide;
            View.OnReadyForLobbyTutorial += LobbyTutorial;
            View.OnRequestWatchVideoEvent += OnRequestWatchVideoSpeedup;
        }

        public override void OnAndroidBackButtonClicked()
        {
            // While the tutorial locks input, back asks the back-button service to exit instead of
            // closing the popup.
            if (tutorialAction != null && tutorialAction.isLockedInput)
            {
                MonoSingleton<ServiceBackButton>.Instance.OnRequestExit();
                return;
            }
            base.OnAndroidBackButtonClicked();
        }

        public void ShowFishBowlPopup(FishBowl fishBowl)
        {
            // Binding happens only when the popup is not already shown, so a repeat call while it
            // is open, as OnFishBowlUpdated makes, refreshes the view without subscribing to the
            // bowl twice.
            if (!isPopupShown)
            {
                this.fishBowl = fishBowl;
                this.fishBowl.OnTimeLeftSecUpdate += OnFishBowlTimeLeftSecUpdate;
                this.fishBowl.OnUpdated += OnFishBowlUpdated;
                template = new FishBowlPopupTemplate(fishBowl);
            }

            base.Show();
            View.SetupView(template);
            // Pushes the remaining time at once, so an unlocking bowl shows it without waiting for
            // the bowl's next tick.
            if (fishBowl.State == FishBowlSlotState.UNLOCKING)
                OnFishBowlTimeLeftSecUpdate(fishBowl.TimeLeftUntilUnlockInSec);
        }

        #region EventCallback

        /// <summary>
        /// The seconds argument is unused; the view reads the time from the template, which reads
        /// it live from the bowl.
        /// </summary>
        private void OnFishBowlTimeLeftSecUpdate(int timeLeftToUnlockSec)
        {
            View.OnUpdateUnlockTimeLeftSec(template);
        }

        private void OnRequestForceOpenFishBowl()
        {
            // Hide runs in both branches, so the popup closes whether the open request is sent or
            // the not-enough-currency popup is shown.
            int cost = BranoVex.Util.Singleton<FishBowlService>.Instance.GetCostToForceOpen(fishBowl);

            if (BranoVex.Util.Singleton<PlayerGameDataService>.Instance.EnoughPremiumCurrency(cost))
            {
                // Opening the tutorial bowl with currency also records the tutorial claim flag in
                // player prefs.
                if (this.fishBowl.Template.rarity == FishBowlRarity.TUTORIAL)
                {
                    MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.TUTORIAL_CLAIM_FISH_BOWL, true);
                }

                BranoVex.Util.Singleton<FishBowlService>.Instance.RequestForceOpenFishBowl(fishBowl.SlotId);
            }
            else
            {
                PopupController<NotEnoughCurrencyPopupController>.Instance.ShowNotEnoughPopup(CurrencyType.DIAMOND, AcquireItemSource.NOT_ENOUGH_FISHBOWL_OPEN_NOW);
            }
            Hide();
        }

        private void OnRequestWatchVideoSpeedup()
        {
            MonoSingleton<AdsService>.Instance.Show(AdType.RewardedVideo);
            // A handler is added per ad request. Any earlier subscription is removed first, so a
            // repeated request gets a single response.
            MonoSingleton<AdsService>.Instance.RewardedVideoAdCallback -= OnRewardedVideoAdsCallback;
            MonoSingleton<AdsService>.Instance.RewardedVideoAdCallback += OnRewardedVideoAdsCallback;
        }

        private void OnRewardedVideoAdsCallback(AdResult result)
        {
            // Unsubscribes first so this handler acts on one ad result only.
            MonoSingleton<AdsService>.Instance.RewardedVideoAdCallback -= OnRewardedVideoAdsCallback;

            switch (result)
            {
                // A failed or skipped ad leaves the popup open; after a finished ad the popup
                // closes only when the service accepts the speed-up.
                case AdResult.Failed:
                case AdResult.Skipped:
                    break;
                case AdResult.Finished:
                    BranoVex.Util.Debug.LogFormat("Speedup Fishbowl. (Slot ID: {0})", fishBowl.SlotId);
                    if (BranoVex.Util.Singleton<FishBowlService>.Instance.RequestSpeedUpUnlockFishBowl(fishBowl.SlotId))
                    {
                        Hide();
                    }
                    break;
            }
        }

        /// <summary>
        /// The popup stays open; when the bowl reports the change, OnFishBowlUpdated re-shows it if
        /// the bowl is now unlocking.
        /// </summary>
        private void OnRequestStartUnlockingFishBowl()
        {
            BranoVex.Util.Singleton<FishBowlService>.Instance.OnRequestUnlock(fishBowl.SlotId);
            
        }

        private void OnFishBowlUpdated()
        {
            if (fishBowl != null)
            {
                if (fishBowl.State == FishBowlSlotState.UNLOCKING)
                {
                    ShowFishBowlPopup(fishBowl);
                    return;
                }
            }
        }

        #endregion

        /// <summary>
        /// Unsubscribing and clearing the bowl keeps later bowl events away from a hidden popup and
        /// lets the next ShowFishBowlPopup bind afresh.
        /// </summary>
        public override void Hide()
        {
            View.HidePopup();
            base.Hide();

            if (fishBowl != null)
            {
                fishBowl.OnTimeLeftSecUpdate -= OnFishBowlTimeLeftSecUpdate;
                fishBowl.OnUpdated -= OnFishBowlUpdated;
                fishBowl = null;
            }
        }

		/// <summary>
		/// Handle the tutorial action.
		/// </summary>
		protected void LobbyTutorial()
		{
			// Only tutorial-rarity bowls get a step: a locked bowl points at start-unlock unless
			// too many unlocks are running, then at force-open, as does an unlocking bowl; other
			// states show nothing.
			if (fishBowl != null)
			{
				LobbyTutorialAction targetAction = null;
				if (fishBowl.Template.rarity == FishBowlRarity.TUTORIAL)
				{
					if (fishBowl.State == FishBowlSlotState.LOCKED)
					{
						if (!BranoVex.Util.Singleton<FishBowlService>.Instance.TooManyUnlocksInProgress())
						{
							targetAction = View.GetLobbyTutorialAction(LobbyTutorialState.TAP_START_UNLOCK);
							BranoVex.Util.Debug.Log("==== !!! LobbyTutorial ShowMaskPopup : LobbyTutorialState.TAP_START_UNLOCK");
						}
						else
						{
							targetAction = View.GetLobbyTutorialAction(LobbyTutorialState.TAP_FORCE_OPEN);
							BranoVex.Util.Debug.Log("==== !!! LobbyTutorial ShowMaskPopup in TooManyUnlocksInProgress : LobbyTutorialState.TAP_FORCE_OPEN");
						}
					}
					else if (fishBowl.State == FishBowlSlotState.UNLOCKING)
					{
						targetAction = View.GetLobbyTutorialAction(LobbyTutorialState.TAP_FORCE_OPEN);
						BranoVex.Util.Debug.Log("==== !!! LobbyTutorial ShowMaskPopup in TooManyUnlocksInProgress : LobbyTutorialState.TAP_FORCE_OPEN");
					}

					if (targetAction != null)
					{
						// The action controller is created with the first action and reused for
						// later ones.
						if (tutorialAction == null)
						{
							tutorialAction = new LobbyTutorialActionController(targetAction);
						}
						tutorialAction.Show(targetAction);
					}
				}
			}
		}
    }
}
