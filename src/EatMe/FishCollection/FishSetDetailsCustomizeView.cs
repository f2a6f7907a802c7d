/*
 * Skin panel for a fish. It fills the skin option grid, shows details for whichever skin is
 * selected, and re-raises the buy and equip clicks from the details view as its own events.
 * SetFishData has to run before any selection, because OnSelectSkin reads the stored skin array.
 */
using System;
using EatMe.Util;
using UnityEngine;

namespace EatMe.FishCollection
{
    public class FishSetDetailsCustomizeView : BasicView
    {
#pragma warning disable
        public FishSetInfoSkinPanelOptionView skinGridView;
        public FishSetInfoSkinPanelDetailsView skinDetailsView;
#pragma warning restore
        public event Action<sbyte, sbyte> OnEquipSkinClickedEvent;
        public event Action<sbyte, sbyte> OnBuySkinClickedEvent;

        private FishSkinInfo[] skinsInfo;
        private sbyte activeSkinId;


        #region Client Methods

        private void Awake()
        {
            skinGridView.OnSelectSkinEvent += OnSelectSkin;
            skinDetailsView.OnBuySkinClickedEvent += OnBuySkinClicked;
            skinDetailsView.OnEquipSkinClickedEvent += OnEquipSkinClicked;
        }

        public void SetFishData(FishSet fishSet, sbyte evoId)
        {
            this.skinsInfo = fishSet.AllSkinsInfo;
            activeSkinId = fishSet.ActiveSkinId;
            skinGridView.UpdateFishSkins(skinsInfo, fishSet.ActiveSkinId, evoId);

            // Opens with the currently active skin selected.
            OnSelectSkin(fishSet.ActiveSkinId);
        }

        public void OnPopupHide()
        {
            skinGridView.ShowLobby(false);
        }

        #endregion Client Methods

        #region Private Methods

        private void OnSelectSkin(sbyte skinId)
        {
            // The skin id is used directly as an index into the skin array, so an id beyond its
            // length throws. The active id is passed so the details view can compare the two.
            skinDetailsView.UpdateSelectedSkin(skinsInfo[skinId], activeSkinId);
        }

        private void OnBuySkinClicked(sbyte fishId, sbyte skinId)
        {
            if (OnBuySkinClickedEvent != null)
            {
                OnBuySkinClickedEvent(fishId, skinId);
            }
        }

        private void OnEquipSkinClicked(sbyte fishId, sbyte skinId)
        {
            if (OnEquipSkinClickedEvent != null)
            {
                OnEquipSkinClickedEvent(fishId, skinId);
            }
        }

        #endregion Private Methods
    }
}
