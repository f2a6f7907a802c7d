/*
 * Shows a fish set's evolution stages as a grid of FishSetEvolveView cells and keeps the grid in
 * step with the set. UpdateFishSet subscribes to the set's OnUpdated event and rebuilds the grid,
 * and later updates come back through OnFishSetUpdated. Clicks on a cell arrive with only an
 * evolution id and are re-raised with the current set's FishId added.
 */
using System;
using System.Collections.Generic;
using EatMe.FishCollection;
using EatMe.Popup;
using EatMe.Tutorial;
using EatMe.Util;
using Calleza.Packets;
using UnityEngine.UI;

namespace EatMe.FishCollection
{
    public class FishSetEvolvePanelView : GridView<FishSetEvolveView, EvolutionDataPacket>, IGetLobbyTutorialAction
    {
        public List<Image> evoluteArrows;
        public event Action<SByte, SByte> OnEvloveFishIconClickedEvent;

        private FishSet fishSet;

        public void UpdateFishSet(FishSet fishSet)
        {
            // Moves the handler off the previous set so only the current set can trigger rebuilds.
            // When OnFishSetUpdated passes the same set back in, the remove and re-add keep
            // exactly one subscription.
            if (this.fishSet != null)
            {
                this.fishSet.OnUpdated -= OnFishSetUpdated;
            }
            this.fishSet = fishSet;
            this.fishSet.OnUpdated += OnFishSetUpdated;
            UpdateGrid(fishSet.Evolutions);
        }

        protected void OnFishSetUpdated()
        {
            UpdateFishSet(fishSet);
        }

        protected override void UpdateItem(FishSetEvolveView item, EvolutionDataPacket data)
        {
            item.SetFishData(data, fishSet.ActiveSkinId);
        }

        protected override void RegisterEvents(FishSetEvolveView item)
        {
            item.OnEvloveFishIconClickedEvent += OnEvloveFishIconClicked;
        }

        protected override void UpdateGrid(EvolutionDataPacket[] arr)
        {
            // Arrow i sits between stage i and stage i+1, so it is shown only when that next stage
            // exists. For example, with 3 evolutions, arrows 0 and 1 show and any later arrows are
            // hidden.
            for (var i = 0; i < evoluteArrows.Count; i++)
            {
                evoluteArrows[i].gameObject.SetActive(arr.Length > i+1);
            }
            base.UpdateGrid(arr);
        }

        protected void OnEvloveFishIconClicked(SByte evolution)
        {
            if (OnEvloveFishIconClickedEvent != null)
            {
                this.OnEvloveFishIconClickedEvent(fishSet.FishId, evolution);
            }
        }

        // ------- IGetLobbyTurorialAction -------

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            // The tutorial lookup goes to the second grid item (index 1), so the grid must hold at
            // least two items.
            return this.list[1].GetLobbyTutorialAction(state);
        }


        public void ShowLobby(bool flag)
        {
            list.ForEach((icon) =>
            {
                icon.ShowLobby(flag);
            });
        }
    }
}
