/*
 * Drives the info popup for one fish set. It turns button clicks and child-view events into its
 * own public events, tagging the hatch, speed-up and collect requests with the selected evolution
 * id, and it redraws the header, level bar, evolution buttons, model name, locked and unlocked
 * panels and skin panel from a FishSet. Awake wires the listeners and creates the icon, and
 * UpdateFishSetInfo sets currFishSet and SelectedEvolutionId, so both must run before the requests
 * mean anything. Most clicks are ignored while LockedView plays its hatch animation.
 */
using System;
using System.Collections.Generic;
using EatMe.Character;
using EatMe.FishBowl;
using EatMe.GameData;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using Facebook.Unity;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Util;
using SmartLocalization;
using TMPro;
using UnityEngine;
using Debug = UnityEngine.Debug;
using UnityEngine.UI;

namespace EatMe.FishCollection {
    public class FishSetInfoView : MonoBehaviour, IFishSetInfoView, IView, IGetLobbyTutorialAction {
        public event Action OnCustomizeClickedEvent;
        public event Action OnRequestClose;
        public event Action<sbyte> OnClickSkin;
        public event Action<sbyte> OnRequestStartBreedingEvent;
        public event Action<sbyte> OnRequestSpeedupBreedingEvent;
        public event Action<sbyte> OnRequestCollectEvent;
        public event Action<sbyte> OnSelectFishModelEvent;
        public event Action OnBonusClickedEvent;
        public event Action OnStatiticClickedEvent;

        public Button CloseBtn;
        public Button BonusOrBadgesBtn;
        public Button StatisticsBtn;

        public Text FishName;
        public TextMeshProUGUI BonusLevelText;
        public Image BonusProcessBarAmount;
        public Text FishModelNameText;

        public FishSetEvolveView FishSetEvolveViewPrefab;
        public GameObject FishEvolveModelGrid;
        public Button InfoToggleBtn;
        public FishSetInfoLockedView LockedView;
        public FishSetInfoUnlockedView UnlockedView;
        public FishIconView fishIconViewPrefab;
        public GameObject fishIconParent;

        public FishSetInfoSkinPanelView fishSkinPanel;

        public BubbleMsgViewData closePopupTutData;

        /// <summary>
        /// Pool of evolution buttons; it grows on demand in GetFishSetEvolveView and is never
        /// shrunk, and surplus entries are hidden instead.
        /// </summary>
        protected List<FishSetEvolveView> FishSetEvolveViewList;
        private FishIconView fishIconView;

        private FishSet currFishSet;

        /// <summary>
        /// Cast to sbyte when forwarded, so values above 127 would wrap to negative ids.
        /// </summary>
        public int SelectedEvolutionId { get; set; }

        /// <summary>
        /// Whether the unlocked panel is shown instead of the locked one; UpdateFishSetInfo resets
        /// it to false.
        /// </summary>
        private bool IsShowingUnlockView;

        private void Awake() {
            FishSetEvolveViewList = new List<FishSetEvolveView>();
            // The icon is created once per view, and its click goes through OnCustomizeClicked,
            // which applies the animation guard.
            fishIconView = GameObjectUtil.InstantiatePrefabInChildren(fishIconParent, fishIconViewPrefab);
            fishIconView.OnButtonClickedEvent += OnCustomizeClicked;

            CloseBtn.onClick.AddListener(OnCloseClicked);
            BonusOrBadgesBtn.onClick.AddListener(OnBonusOrBadgesClicked);
            StatisticsBtn.onClick.AddListener(OnStatisticsClicked);
            InfoToggleBtn.onClick.AddListener(OnRequestToggleInfo);
            LockedView.OnRequestHatchEvent += OnRequestHatch;
            LockedView.OnRequestSpeedUpEvent += OnRequestSpeedUpBreeding;
            LockedView.OnRequestCollectEvent += OnRequestCollect;

            fishIconView.SetButtonText(LanguageManager.Instance.GetTextValue("Button_Customize"));
        }

        private void OnRequestToggleInfo() {
            // Ignored during the hatch animation; otherwise it flips the flag and shows exactly
            // one of the two panels.
            if (!LockedView.IsPlayingHatchAnimation) {
                IsShowingUnlockView = !IsShowingUnlockView;
                LockedView.SetViewVisible(!IsShowingUnlockView);
                UnlockedView.SetViewVisible(IsShowingUnlockView);
            }
        }

        private void OnRequestHatch() {
            if (OnRequestStartBreedingEvent != null) {
                // Hatch, speed-up and collect skip the animation check and forward the current
                // selection.
                OnRequestStartBreedingEvent((sbyte) SelectedEvolutionId);
            }
        }

        private void OnRequestSpeedUpBreeding() {
            if (OnRequestSpeedupBreedingEvent != null) {
                OnRequestSpeedupBreedingEvent((sbyte) SelectedEvolutionId);
            }
        }

        private void OnRequestCollect() {
            if (OnRequestCollectEvent != null) {
                OnRequestCollectEvent((sbyte) SelectedEvolutionId);
            }
        }

        private void OnCloseClicked() {
            // Assets are unloaded only when the close request has a subscriber; with no subscriber
            // the click does nothing.
            if (!LockedView.IsPlayingHatchAnimation && OnRequestClose != null) {
                OnRequestClose();
                UnloadAssets();
            }
        }

        private void OnBonusOrBadgesClicked() {
            if (!LockedView.IsPlayingHatchAnimation && OnBonusClickedEvent != null) {
                OnBonusClickedEvent();
            }
        }

        private void OnStatisticsClicked() {
            if (!LockedView.IsPlayingHatchAnimation && OnStatiticClickedEvent != null) {
                OnStatiticClickedEvent();
            }
        }

        private void OnCustomizeClicked() {
            if (!LockedView.IsPlayingHatchAnimation && OnCustomizeClickedEvent != null) {
                OnCustomizeClickedEvent();
            }
        }

        protected void UpdateFishInfo(FishType fishType, sbyte evolutionId, sbyte skinId, string fishName) {
            FishName.text = fishName;
            fishIconView.SetFishIcon(fishType, evolutionId, skinId, fishName);
        }

        protected void UpdateLevelAndBonusProcessBar(FishSet fishSetSet) {
            BonusLevelText.text = fishSetSet.Level.ToString();
            // The float cast makes the division fractional; Exp 30 with cost 120 gives 0.25, and
            // any Exp at or above the cost fills the bar to 1.
            var barVal = Mathf.Clamp01(fishSetSet.Exp/(float)fishSetSet.ExpToNextLevelCost);
            BonusProcessBarAmount.fillAmount = barVal;
        }

        protected void UpdateEvolveButton(FishSet fishSetSet, int evolutionId) {
            // Loops over the larger of the pool size and the evolution count, so buttons left over
            // from a bigger set get hidden; with 5 pooled views and 3 evolutions, views 0 to 2 are
            // shown and views 3 and 4 are hidden.
            var count = Mathf.Max(FishSetEvolveViewList.Count, fishSetSet.TotalEvolutions);
            for (var i = 0; i < count; i++) {
                var show = i < fishSetSet.TotalEvolutions;
                var view = GetFishSetEvolveView(i);
                view.SetActive(show);

                if (show) {
                    view.SetFishData(fishSetSet.GetEvolutionInfo(i), fishSetSet.ActiveSkinId);
                    view.SetSelected(evolutionId == i);
                }
            }
        }

        protected FishSetEvolveView GetFishSetEvolveView(int i) {
            // Called only with ascending i from UpdateEvolveButton, so a missing index always
            // equals Count and the new view lands at position i, subscribed exactly once.
            if (i < FishSetEvolveViewList.Count) return FishSetEvolveViewList[i];
            var evolveView = GameObjectUtil.InstantiatePrefabInChildren(FishEvolveModelGrid, FishSetEvolveViewPrefab);
            evolveView.OnEvloveFishIconClickedEvent += OnSelectFishModel;
            FishSetEvolveViewList.Add(evolveView);
            return evolveView;
        }

        protected void OnSelectFishModel(sbyte evolutionId) {
            Debug.LogFormat("OnSelectFishModel : {0}", evolutionId);
            if (OnSelectFishModelEvent != null) OnSelectFishModelEvent(evolutionId);
        }

        protected void UpdateEvolveView(FishSet fishSetSet, int evolutionId) {
            // An out-of-range id only logs a warning and leaves both panels as they were.
            if (evolutionId < fishSetSet.TotalEvolutions) {
                var evolutionInfo = fishSetSet.GetEvolutionInfo(evolutionId);
                LockedView.UpdateView(evolutionInfo);
                UnlockedView.UpdateView(evolutionInfo);
                // The toggle is hidden for unlocked evolutions, leaving whichever panel was last
                // visible.
                InfoToggleBtn.gameObject.SetActive(evolutionInfo.fishState != FishEvolutionState.UNLOCKED);
            }
            else {
                Debug.LogWarningFormat("=== Trying to show evolution view but evolution info not found : fishType:{0} | evolutionId:{1} ===", fishSetSet.FishType, evolutionId);
            }
        }

        protected void UpdateFishModelName(FishSet fishSetSet, int evolutionId) {
            // No range check here; the id goes straight to GetEvolutionInfo.
            FishModelNameText.text = fishSetSet.GetEvolutionInfo(evolutionId).Name;
        }

        public void UpdateFishSetInfo(FishSet fishSetSet, int defaultSelectedEvolution) {
            IsShowingUnlockView = false;
            currFishSet = fishSetSet;
            SelectedEvolutionId = defaultSelectedEvolution;
            // The header icon always uses evolution 0, whatever evolution is selected.
            UpdateFishInfo(fishSetSet.FishType, (sbyte) 0, fishSetSet.ActiveSkinId, fishSetSet.Name);
            UpdateLevelAndBonusProcessBar(fishSetSet);
            UpdateEvolveButton(fishSetSet, defaultSelectedEvolution);
            UpdateFishModelName(fishSetSet, defaultSelectedEvolution);
            UpdateEvolveView(fishSetSet, defaultSelectedEvolution);

            UpdateFishSkinPanel();
        }

        /// <summary>
        /// Routes each tutorial step to the child view that owns its target control; unlisted
        /// states return null.
        /// </summary>
        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state) {
            switch (state) {
                case LobbyTutorialState.CLOSE_FISHSETINFOPOPUP:
                    return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_CLICK,
                                                   closePopupTutData, state, CloseBtn);
                case LobbyTutorialState.TAP_START_HATCH:
                case LobbyTutorialState.TAP_SPEEDUP_HATCH:
                    return LockedView.GetLobbyTutorialAction(state);

                case LobbyTutorialState.TAP_CUSTOMIZE:
                    return fishIconView.GetLobbyTutorialAction(state);

                case LobbyTutorialState.INTRO_FISH_SKIN:
                case LobbyTutorialState.TAP_SKIN_ICON:
                    return fishSkinPanel.GetLobbyTutorialAction(state);
            }

            return null;
        }

        private void UpdateFishSkinPanel() {
            fishSkinPanel.UpdateSkinPanelView(currFishSet);
        }

        private void UnloadAssets() {
            // Runs on close and calls ShowLobby(false) on the icon, the skin panel and every
            // pooled evolution view, including the hidden ones.
            fishIconView.ShowLobby(false);
            fishSkinPanel.ShowLobby(false);
            FishSetEvolveViewList.ForEach(candidate => candidate.ShowLobby(false));
        }
    }
}
