/*
 * Shows the end-of-event reward popup through the popup queue. It hides the popup when the view's
 * collect button is pressed, unloading its fish icon first.
 */
using Calleza.Packets;
using BranoVex.Util;

namespace EatMe.Collection.Event
{
    public class CollectionEventRewardPopupController : PopupViewController<CollectionEventRewardPopupController, CollectionEventRewardPopupView>
    {
        protected override void Awake()
        {
            base.Awake();
            this.View.OnRequestCollectReward += Hide;
        }

        public void Show(SM_EVENT_END packet)
        {
            this.View.SetData(packet);
            QueueShow();
        }

        public override void Hide()
        {
            this.View.ClosePopup();
            base.Hide();
        }
    }
}
