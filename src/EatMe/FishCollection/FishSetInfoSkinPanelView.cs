/*
 * Shows a fish set's skins in an option list and a details view, and passes back, equip and buy
 * clicks outward as events. A selection from the option list, from FishCollectionService or from
 * SelectSkin all go through OnSelectSkin. That method updates both subviews from the set stored by
 * UpdateSkinPanelView, so UpdateSkinPanelView must run before any selection arrives. The panel
 * also supplies tutorial actions for the skin intro and tap-skin-icon steps.
 */
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using System;
using UnityEngine;
using UnityEngine.UI;
using EatMe.Scripts.Util;
using BranoVex.Util;
using Calleza.Packets;
using System.Linq;
using TMPro;

namespace EatMe.FishCollection
{
    public class FishSetInfoSkinPanelView : MonoBehaviour, IGetLobbyTutorialAction
    {
        public FishSetInfoSkinPanelOptionView skinOptionView;
        public FishSetInfoSkinPanelDetailsView skinDetailsView;

        public Button backButton;
        public Text fishName;
        public BubbleMsgViewData bubbleData;

        public event Action OnBackClickedEvent;
        public event Action<sbyte, sbyte> OnRequestEquipSkinEvent;
        public event Action<sbyte, sbyte> OnRequestBuySkinEvent;

        private FishSet fishSet;

        private void Awake()
        {
            skinOptionView.OnSelectSkinEvent += OnSelectSkin;
            // Service selections also update this panel; the ignored fish id means a selection for
            // any fish is looked up in the set shown here, and the handler is removed on destroy.
            Singleton<FishCollectionService>.Instance.OnSelectedSkinEvent += OnServiceSelectedSkin;
            backButton.onClick.AddListener(OnBackClicked);

            skinDetailsView.OnBuySkinClickedEvent += OnRequestBuySkin;
            skinDetailsView.OnEquipSkinClickedEvent += OnRequestEquipSkin;
        }

        private void OnDestroy()
        {
            // Removing the handler here keeps the service from calling into a destroyed panel.
            Singleton<FishCollectionService>.Instance.OnSelectedSkinEvent -= OnServiceSelectedSkin;
        }

        private void OnServiceSelectedSkin(sbyte fishId, sbyte skinId)
        {
            OnSelectSkin(skinId);
        }

        private void OnBackClicked()
        {
            if (OnBackClickedEvent != null)
            {
                OnBackClickedEvent();
            }
        }

        private void OnRequestEquipSkin(sbyte fishId, sbyte skinId)
        {
            if (OnRequestEquipSkinEvent != null)
            {
                OnRequestEquipSkinEvent(fishId, skinId);
            }
        }

        private void OnRequestBuySkin(sbyte fishId, sbyte skinId)
        {
            if (OnRequestBuySkinEvent != null)
            {
                OnRequestBuySkinEvent(fishId, skinId);
            }
        }

        private void OnSelectSkin(sbyte skinId)
        {
            skinOptionView.UpdateSelectedSkin(skinId);
            // The details view gets both the selected skin's info and the active skin id, so it
            // can tell a skin that is only selected from the one that is equipped.
            skinDetailsView.UpdateSelectedSkin(fishSet.GetFishSkinInfo(skinId), fishSet.ActiveSkinId);
        }

        public void SelectSkin(sbyte skinId)
        {
            OnSelectSkin(skinId);
        }

        public void UpdateSkinPanelView(FishSet fishSet)
        {
            this.fishSet = fishSet;
            fishName.text = fishSet.Name;
            // Available skins are passed as an array, with the active skin id marking the current
            // one.
            skinOptionView.UpdateFishSkins(fishSet.AvailableSkins.ToArray(), fishSet.ActiveSkinId);
            // The details view starts on the active skin and also receives the set's evolutions.
            skinDetailsView.UpdateFishEvolutionSkin(fishSet.Evolutions, fishSet.GetFishSkinInfo(fishSet.ActiveSkinId), fishSet.ActiveSkinId);
        }

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            switch (state)
            {
                case LobbyTutorialState.INTRO_FISH_SKIN:
                    // The intro step points at this panel's own transform rather than at a button.
                    return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_INTRO, bubbleData, state, null, transform, null);
                case LobbyTutorialState.TAP_SKIN_ICON:
                    // Tapping a skin icon is delegated to the option view, which owns the icons.
                    return skinOptionView.GetLobbyTutorialAction(state);
                default:
                    // Any other state returns null, and the caller then shows no tutorial action.
                    return null;
            }
        }

        public void ShowLobby(bool flag)
        {
            // The same lobby flag is applied to both subviews.
            skinOptionView.ShowLobby(flag);
            skinDetailsView.ShowLobby(flag);
        }
    }
}
