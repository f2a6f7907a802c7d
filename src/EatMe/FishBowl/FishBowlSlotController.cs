/*
 * Binds one FishBowl model to one slot view. The constructor subscribes to model changes,
 * countdown ticks, world-region updates and the view's click and animation-complete events, then
 * pushes the matching view state on each change. Taps either request opening through
 * FishBowlService or show the fish-bowl popup. For tutorial-rarity bowls the controller also tells
 * the lobby tutorial which tap to highlight. It tracks whether the locked-bowl arrival animation
 * is playing and re-raises its completion as OnAnimationCompletedEvent.
 */
using System;
using EatMe.Config;
using EatMe.FishBowl;
using EatMe.FishCollection;
using EatMe.Popup;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Audio;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = BranoVex.Util.Debug;


namespace EatMe.FishBowl
{
    public class FishBowlSlotController : IGetLobbyTutorialAction
    {

        //Model
        readonly FishBowl fishBowl;

        //View
        readonly IFishBowlSlotView slotView;

        public event System.Action OnAnimationCompletedEvent;

        /// <summary>
        /// Callbacks are registered at construction, so events can reach this controller as soon as
        /// it exists.
        /// </summary>
        internal FishBowlSlotController(FishBowl fishBowl, IFishBowlSlotView slotView)
        {
            this.fishBowl = fishBowl;
            this.slotView = slotView;

            RegisterCallbacks();
        }

        #region IGetLobbyTutorialAction

        /// <summary>
        /// State is checked first so Template is only read for a slot that holds a bowl.
        /// </summary>
        public bool HasTutorialFishBowlInSlot
        {
            get
            {
                return fishBowl.State != FishBowlSlotState.EMPTY && fishBowl.Template.rarity == FishBowlRarity.TUTORIAL;
            }
        }

        public bool IsFishBowlSlotPlayingAnimation { get; private set; }
        #endregion

        void RegisterCallbacks()
        {
            fishBowl.OnUpdated += OnFishBowlUpdated;
            fishBowl.OnTimeLeftSecUpdate += OnTimeLeftSecUpdate;
            slotView.OnClicked += OnClickedFishBowlHandler;
            slotView.OnAnimationCompleted += OnSlotAnimationCompleted;
            // A world-region change reuses the full refresh path, so the slot is redrawn with its
            // current template.
            MonoSingleton<WorldService>.Instance.WorldRegionsUpdated += OnFishBowlUpdated;
        }


        /// <summary>
        /// After the countdown text, the state switch runs again on each tick, which also refreshes
        /// the force-open cost shown while unlocking.
        /// </summary>
        void OnTimeLeftSecUpdate(int timeInSec)
        {
            slotView.UpdateUnlockTimeLeftCounter(timeInSec);
            UpdateFishBowlByState();
        }



        /// <summary>
        /// An unlocked bowl is opened by slot id, and a tutorial bowl first records the tutorial
        /// claim flag. Locked and unlocking bowls show the popup. An empty slot does nothing.
        /// </summary>
        void OnClickedFishBowlHandler()
        {
            Debug.LogFormat("Tapped Fish Bowl Slot {0} with state {1}", fishBowl.SlotId, fishBowl.State);
            if (fishBowl.Unlocked)
            {
                if (fishBowl.Template.rarity ==  FishBowlRarity.TUTORIAL)
                {
                    MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.TUTORIAL_CLAIM_FISH_BOWL, true);
                }
                Singleton<FishBowlService>.Instance.RequestOpenFishBowl(fishBowl.SlotId);
            }
            else
            {
                if (fishBowl.State == FishBowlSlotState.LOCKED)
                {
                    PopupController<FishBowlPopupController>.Instance.ShowFishBowlPopup(fishBowl);
                }
                else if (fishBowl.State == FishBowlSlotState.UNLOCKING)
                {
                    PopupController<FishBowlPopupController>.Instance.ShowFishBowlPopup(fishBowl);
                }
            }
        }

        void OnFishBowlUpdated()
        {
            // Unlocked or free-to-open takes priority over State, so such a bowl is drawn as
            // unlocked whatever its slot state is.
            if (fishBowl.Unlocked || fishBowl.IsFreeToOpen)
            {
                slotView.UpdateToUnlocked(fishBowl.Template);
            }
            else
            {
                UpdateFishBowlByState();
            }
        }

        /// <summary>
        /// Only EMPTY, LOCKED and UNLOCKING are handled; any other state leaves the view as it was.
        /// </summary>
        void UpdateFishBowlByState()
        {
            switch (fishBowl.State)
            {
                case FishBowlSlotState.EMPTY:
                    slotView.UpdateToEmpty();
                break;
                case FishBowlSlotState.LOCKED:
                    // A newly arrived bowl sets the playing flag. OnSlotAnimationCompleted clears
                    // it once the view reports the animation has finished.
                    if (fishBowl.IsNewFishBowl)
                    {
                        IsFishBowlSlotPlayingAnimation = true;
                        slotView.UpdateToLockedWithAnimation(fishBowl.Template);
                    }
                    else
                    {
                        slotView.UpdateToLocked(fishBowl.Template);
                    }
                break;
                case FishBowlSlotState.UNLOCKING:
                    slotView.UpdateToUnlocking(fishBowl.Template, fishBowl.TimeLeftUntilUnlockInSec, Singleton<FishBowlService>.Instance.GetCostToForceOpen(fishBowl));
                break;
            }
        }

        void OnSlotAnimationCompleted()
        {
            // The flag is cleared before listeners are told, so they already see the slot as idle.
            IsFishBowlSlotPlayingAnimation = false;
            if ((OnAnimationCompletedEvent) != null)
            {
                OnAnimationCompletedEvent();
            }
        }


        #region IGetLobbyTutorialAction

        /// <summary>
        /// Returns null while the view's flying animation is pending, for non-tutorial bowls, or
        /// while the popup is visible. A locked tutorial bowl asks for TAP_FISH_BOWL_SLOT, or for
        /// TAP_FORCE_OPEN when FishBowlService reports too many unlocks in progress. An unlocking
        /// tutorial bowl asks for TAP_OPEN once unlocked, otherwise TAP_FORCE_OPEN. The state
        /// argument passed in is not used.
        /// </summary>
        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            if (!slotView.IsPlayFlyingAnimation)
            {
                if (fishBowl.State == FishBowlSlotState.LOCKED && fishBowl.Template.rarity == FishBowlRarity.TUTORIAL)
                {
                    if (!Singleton<FishBowlService>.Instance.TooManyUnlocksInProgress())
                    {
                        if (!PopupController<FishBowlPopupController>.Instance.isVisible)
                        {
                            return slotView.GetLobbyTutorialAction(LobbyTutorialState.TAP_FISH_BOWL_SLOT);
                        }
                    }
                    else if (!PopupController<FishBowlPopupController>.Instance.isVisible)
                    {
                        return slotView.GetLobbyTutorialAction(LobbyTutorialState.TAP_FORCE_OPEN);
                    }
                }
                else if (fishBowl.State == FishBowlSlotState.UNLOCKING && fishBowl.Template.rarity == FishBowlRarity.TUTORIAL)
                {
                    if (!PopupController<FishBowlPopupController>.Instance.isVisible)
                    {
                        return slotView.GetLobbyTutorialAction(fishBowl.Unlocked ? LobbyTutorialState.TAP_OPEN : LobbyTutorialState.TAP_FORCE_OPEN);
                    }
                }
                
            }

            return null;
        }

        #endregion
    }
}
