/*
 * Shows one fish in a tournament fish picker, with its icon, level, lock state and a cooldown
 * clock, and reports clicks and the end of a cooldown to listeners by the item's sibling index.
 * SetFishData fills the view from a FishSet and starts the cooldown through UpdateClock.
 * UpdateClock schedules UpdateCooldownTime once a second. Each tick lowers the stored remaining
 * seconds, and at zero it reapplies the same FishSet and fires OnCooldownCompletedEvent.
 * OnCentered compares the centered index with the sibling index to grow and light the chosen item
 * and shrink the others, so the item's place among its siblings must match the index its owner
 * uses.
 */
using EatMe.FishCollection;
using EatMe.GameData;
using EatMe.UI;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tournament
{
    public class TournamentFishItemView : MonoBehaviour
    {
        public FishIcon fishIcon;
        public TextMeshProUGUI levelText;
        public AnimatedClockView clockView;
        public Button itemButton;
        public GameObject lockImage;
        public GameObject glowImage;

        /// <summary>
        /// Only one countdown runs at a time, because UpdateClock cancels the previous task before
        /// it schedules a new one.
        /// </summary>
        RepeatableTask countDownTask;
        /// <summary>
        /// Seconds left on the cooldown, counted down here; any value at or below zero means the
        /// fish is not cooling down.
        /// </summary>
        int coolDownRemainInSec;
        FishSet fishSet;
        TournamentTier tierType;

        /// <summary>
        /// Icon scale while the item is selected; deselected items tween back to 1.4.
        /// </summary>
        float scale = 2.4f;

        public bool isCoolingDown { get { return coolDownRemainInSec > 0; } }
        public sbyte fishId { get { return fishSet.FishId; } }
        public bool isOwned { get { return fishSet.OwnsFish; } }

        public event Action<int> OnItemClickedEvent;
        public event Action<int> OnCooldownCompletedEvent;

        void Awake()
        {
            itemButton.onClick.AddListener(OnItemClicked);
        }

        void OnItemClicked()
        {
            // Listeners get the sibling index rather than the fish id, so they must map it back to
            // their own ordering.
            if (OnItemClickedEvent != null)
                OnItemClickedEvent(transform.GetSiblingIndex());
        }

        public void OnCentered(int index)
        {
            try
            {
                if (index == transform.GetSiblingIndex())
                    OnSelected();
                else
                    OnDeselected();
            }
            catch (Exception) { }
        }

        public void OnSelected()
        {
            glowImage.SetActive(true);

            iTween.ScaleTo(fishIcon.gameObject, iTween.Hash(
                "scale", Vector3.one * scale,
                "easetypr", iTween.EaseType.easeInCirc,
                "time", 0.5f));
        }

        void OnDeselected()
        {
            glowImage.SetActive(false);

            iTween.ScaleTo(fishIcon.gameObject, iTween.Hash(
                "scale", Vector3.one * 1.4f,
                "easetypr", iTween.EaseType.easeInCirc,
                "time", 0.5f));
        }

        public void SetFishData(FishSet fishSet, TournamentTier tierType)
        {
            this.fishSet = fishSet;
            this.tierType = tierType;

            fishIcon.SetFish(fishSet.FishType, 0, fishSet.ActiveSkinId);
            fishIcon.SetColor(fishSet.IsBlackNeeded ? Color.black : Color.white);
            levelText.text = fishSet.Level.ToString();
            // Starts the countdown again from the FishSet's current remaining time and cancels any
            // earlier one; a zero or negative value hides the clock.
            UpdateClock(fishSet.CoolDownRemainTimeInSec);
            lockImage.SetActive(!fishSet.OwnsFish);
        }

        /// <summary>
        /// Only false does anything here, and it unloads the icon; passing true does not set the
        /// icon again, which happens only in SetFishData.
        /// </summary>
        public void ShowLobby(bool flag)
        {
            if (!flag)
                fishIcon.UnloadFishIcon();
        }

        protected void UpdateClock(int timeInSec)
        {
            if (countDownTask != null)
            {
                countDownTask.Cancel();
                countDownTask = null;
            }
            coolDownRemainInSec = timeInSec;
            if (clockView != null) 
                clockView.gameObject.SetActive(isCoolingDown);
            if (isCoolingDown)
            {
                if (clockView != null)
                    clockView.UpdateClockTimer(coolDownRemainInSec);

                // Schedules UpdateCooldownTime every 1000 ms; its boolean result reports whether
                // the cooldown is still running.
                countDownTask = UnityTaskManager.Instance.AddRepetableTask(UpdateCooldownTime, 1000, false);
            }
        }

        protected bool UpdateCooldownTime()
        {
            // Decrements before it displays, so with 3 seconds left the ticks show 2, 1, 0.
            if (clockView != null)
                clockView.UpdateClockTimer(--coolDownRemainInSec);

            if (!isCoolingDown)
            {
                // Reapplying the stored FishSet calls UpdateClock again with its
                // CoolDownRemainTimeInSec; if that value is still positive a new countdown starts,
                // otherwise the clock stays hidden.
                SetFishData(fishSet, tierType);
                if (OnCooldownCompletedEvent != null)
                    OnCooldownCompletedEvent(transform.GetSiblingIndex());
            }
            return isCoolingDown;
        }

        /// <summary>
        /// Read from config on every access, so a changed config value takes effect without
        /// rebuilding the item.
        /// </summary>
        public int skipCooldownCost
        {
            get
            {
                return EatMe.Config.ConfigService.Instance.GetConfigInt(Config.ConfigNames.TOURNAMENT_COOLDOWN_COST);
            }
        }

        public bool hasEnoughTicketToSkipCooldown
        {
            get
            {
                return Singleton<PlayerGameDataService>.Instance.EnoughTickets(skipCooldownCost);
            }
        }
    }

}
