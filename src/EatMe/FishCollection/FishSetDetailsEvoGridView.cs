/*
 * Grid of a fish's evolution stages, each drawn with the fish's active skin. A click on any stage
 * icon is re-raised with that stage's evolution id.
 */
using System;
using Calleza.Packets;
using BranoVex.Util;
using Calleza.Enums;

namespace EatMe.FishCollection
{
    public class FishSetDetailsEvoGridView : GridView<FishSetEvolveView, EvolutionDataPacket>
    {
        private sbyte activeSkinId;

        public event Action<sbyte> OnEvloveFishIconClickedEvent;

        public void UpdateFish(FishSet fishSet)
        {
            // Stored before the grid is rebuilt, because UpdateItem reads it for every cell.
            activeSkinId = fishSet.ActiveSkinId;
            UpdateGrid(fishSet.Evolutions);
        }

        public void UpdateFish(sbyte fishId)
        {
            // Looks the fish up among the collected fish and rebuilds the grid from it.
            UpdateFish(Singleton<FishCollectionService>.Instance.GetCollectedFish(fishId));

        }

        public void SetSelected(int evoId)
        {
            // Marks the cells whose evolution equals evoId and clears the mark on all others.
            list.ForEach(view => view.SetSelected(view.evolution == evoId));
        }

        protected override void RegisterEvents(FishSetEvolveView item)
        {
            item.OnEvloveFishIconClickedEvent += OnEvloveFishIconClicked;
        }

        #region Private Methods

        protected void OnEvloveFishIconClicked(sbyte evoId)
        {
            if (OnEvloveFishIconClickedEvent != null)
            {
                OnEvloveFishIconClickedEvent(evoId);
            }
        }

        protected override void UpdateItem(FishSetEvolveView item, EvolutionDataPacket data)
        {
            item.SetFishData(data, activeSkinId);
        }

        #endregion Private Methods

        public void OnPopupHide()
        {
            foreach (FishSetEvolveView view in list)
            {
                view.ShowLobby(false);
            }
        }

    }
}
