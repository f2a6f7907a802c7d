/*
 * Draws one grid cell per donation step; the cells carry no data, so only their count matters.
 */
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ClanDonateGoldProgressBarView : GridView<Image, int>
    {
        public void SetDonationStep(int step)
        {
            UpdateGrid(new int[step]);
        }

        protected override void UpdateItem(Image item, int data)
        {
        }
    }
}
