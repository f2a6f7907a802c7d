/*
 * Skin picker panel that forwards grid selections as OnSkinClickedEvent and fills the grid from
 * the current FishSet. Activation starts a half-second delayed fill through a coroutine, and
 * IsActive stays false until that fill runs, so SetFishSet refreshes the grid immediately only
 * after the delayed fill has happened. Deactivation cancels any pending fill and empties the grid.
 */
using System;
using System.Collections;
using System.Linq;
using EatMe.Util;
using UnityEngine;

namespace EatMe.FishCollection {
    public class FishSetItemSkinPanel : BasicView {

        public FishSetInfoSkinPanelOptionView skinGird;

        public event Action<sbyte> OnSkinClickedEvent;


        private FishSet fishSet;

        /// <summary>
        /// Pending delayed fill; null once it has run or been cancelled.
        /// </summary>
        private Coroutine UpdateFishSkinsTask;

        private const float UPDATE_SKIN_DELAY_SEC = 0.5f;



        void Awake() {
            skinGird.OnSelectSkinEvent += OnSelectSkin;
        }

        private void OnSelectSkin(sbyte skinId) {
            if (OnSkinClickedEvent != null) OnSkinClickedEvent(skinId);
        }

        private IEnumerator StartUpdateFishSkins() {
            yield return new WaitForSeconds(UPDATE_SKIN_DELAY_SEC);
            // fishSet must be set by the time the delay ends, or this line throws on null.
            skinGird.UpdateFishSkins(fishSet.AvailableSkins.ToArray(), fishSet.ActiveSkinId);
            UpdateFishSkinsTask = null;
            IsActive = true;
        }

        public void SetFishSet(FishSet data) {
            fishSet = data;
            if (IsActive) skinGird.UpdateFishSkins(fishSet.AvailableSkins.ToArray(), fishSet.ActiveSkinId);
        }

        private bool IsActive;

        public override void SetActive(bool flag) {
            // Cancelling first stops a fill from an earlier activation from landing after a later
            // toggle.
            if (UpdateFishSkinsTask != null) {
                StopCoroutine(UpdateFishSkinsTask);
                UpdateFishSkinsTask = null;
            }

            base.SetActive(flag);
            skinGird.ShowLobby(flag);

            if (flag) {
                //When first time opening view, the grid is not done initializing yet, need to asynchronously delay the fish skins updating..
                UpdateFishSkinsTask = StartCoroutine(StartUpdateFishSkins());
            }
            else {
                IsActive = false;
                //clears up the images
                skinGird.UpdateFishSkins(new FishSkinInfo[0], 0);
            }

        }
    }
}
