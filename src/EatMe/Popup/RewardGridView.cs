/*
 * Grid of RewardView cells fed with FishBowlRewardData. UpdateRewards hands the array to the base
 * grid, the UpdateItem override forwards each data entry to its cell, and UnloadFishIcon walks the
 * base list of cells.
 */
using EatMe.FishBowl;
using BranoVex.Util;

namespace EatMe.Popup
{
    public class RewardGridView : GridView<RewardView, FishBowlRewardData>
    {
        public void UpdateRewards(FishBowlRewardData[] datas)
        {
            UpdateGrid(datas);
        }

        protected override void UpdateItem(RewardView item, FishBowlRewardData data)
        {
            item.UpdateItem(data);
        }

        public void UnloadFishIcon()
        {
            list.ForEach(item =>
                {
                    item.UnloadFishIcon();
                } );
        }
    }
}
