/*
 * Controller for the statistics popup: a close request from the view hides it, and
 * ShowFishInfoPopup fills the view from a fish set's stats before showing.
 */
using BranoVex.Util;

namespace EatMe.FishCollection
{
    public class FishInfoPopupController : PopupViewController<FishInfoPopupController, FishInfoPopupView>
    {
        protected override void Awake()
        {
            base.Awake();

            View.OnRequestCloseEvent += Hide;
        }

        public void ShowFishInfoPopup(FishSet fishSetSet)
        {
            View.DisplayFishInfoView(fishSetSet.FishStats.GetFishStatisticsItems());
            
            Show();
        }
    }
}
