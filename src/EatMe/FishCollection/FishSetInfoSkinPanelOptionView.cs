/*
 * Lays out a grid of skin icons for one fish, ringing the active skin, and forwards each icon's
 * selection as its own event. UpdateFishSkins stores the skin array and evolution id, which later
 * UpdateSelectedSkin calls reuse when they rebuild the grid.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using BranoVex;
using EatMe.Tutorial;

namespace EatMe.FishCollection
{
    public class FishSetInfoSkinPanelOptionView : GridView<FishSkinIconView, FishSkinInfo>, IGetLobbyTutorialAction
    {
        FishSkinInfo[] skinInfos;
        int activeSkinId;
        public event Action<sbyte> OnSelectSkinEvent;

        const sbyte NOT_AVAILABLE_SKIN_ID = -1;
        sbyte selectedEvoId;
        public void UpdateFishSkins(FishSkinInfo[] arr, sbyte skinId, sbyte evoId = 0)
        {
            skinInfos = arr;
            selectedEvoId = evoId;
            UpdateSelectedSkin(skinId);
        }

		public void UpdateSelectedSkin(int skinId) {
			activeSkinId = skinId;
			UpdateGrid(skinInfos);
		}

		protected override void UpdateItem(FishSkinIconView item, FishSkinInfo data) {
			// Unavailable skins are drawn with id -1 in place of their own id, while the ring
			// check still compares the real id.
			item.SetFishSkinIcon(data.FishType, selectedEvoId, data.IsAvailable ? data.skinId : NOT_AVAILABLE_SKIN_ID);
			item.SetRingEnable(activeSkinId == data.skinId);
		}

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            // Hands the tutorial step to the last visible icon; with no visible icon, Last throws.
            return list.Where(new Func<FishSkinIconView, bool>(item => item.gameObject.activeSelf)).Last().GetLobbyTutorialAction(state);
        }

        protected override void RegisterEvents(FishSkinIconView item) {
			item.OnSelectSkinEvent += OnSelectSkin;
		}


		void OnSelectSkin(sbyte skinId) {
			if (OnSelectSkinEvent != null) {
				OnSelectSkinEvent(skinId);
			}
		}
        public void ShowLobby(bool flag)
        {
            list.ForEach((FishSkinIconView icon) =>
            {
                icon.ShowLobby(flag);
            });
        }
    }
}
