/*
 * Opens the event info popup for a packet and keeps it live while shown. Show subscribes to the
 * packet's score and timer events, fills the view and then displays it. Hide unsubscribes and
 * drops the packet, so later packet updates no longer reach the view, closes the view's reward
 * slots and hides. The view's close request is wired to Hide once, in Awake.
 */
using Calleza.Packets;
using BranoVex.Util;

namespace EatMe.Collection.Event
{
    public class CollectionEventInfoPopupController : PopupViewController<CollectionEventInfoPopupController, CollectionEventInfoPopupView>
    {
        private SM_EVENT_INFO eventInfoPacket;

        protected override void Awake()
        {
            base.Awake();
            this.View.OnRequestCosePopupEvent += Hide;
        }

        public void Show(SM_EVENT_INFO packet)
        {
            this.eventInfoPacket = packet;
            packet.OnEventScoreUpdated += OnScoreUpdated;
            packet.OnEventTimerUpdated += OnTimerUpdated;
            this.View.SetData(packet);
            Show();
        }

        private void OnTimerUpdated(int sec)
        {
            this.View.UpdateTimer(sec);
        }

        private void OnScoreUpdated(int score)
        {
            this.View.UpdateScore(score);
            // A score change also moves the progress bar, which is read from the packet's
            // ProgressInTotal.
            this.View.UpdateFillAmount(this.eventInfoPacket.ProgressInTotal);
        }

        public override void Hide()
        {
            // The null check lets Hide run safely whether or not Show was called first.
            if (this.eventInfoPacket != null)
            {
                this.eventInfoPacket.OnEventScoreUpdated -= OnScoreUpdated;
                this.eventInfoPacket.OnEventTimerUpdated -= OnTimerUpdated;
                this.eventInfoPacket = null;
            }

            this.View.ClosePopup();
            base.Hide();
        }
    }
}
