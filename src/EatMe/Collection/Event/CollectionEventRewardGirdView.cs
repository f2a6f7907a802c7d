/*
 * Fills the reward grid from an event packet's rewards through the base GridView. The slot whose
 * index equals the packet's CurrentRewardIndex is highlighted.
 */
using Calleza.Packets;

namespace EatMe.Collection.Event
{
    public class CollectionEventRewardGirdView : GridView<CollectEventRewardView, EventRewardInfo>
    {
        private SM_EVENT_INFO eventInfoPacket;
        public void UpdateGrid(SM_EVENT_INFO packet)
        {
            // SetItemActive reads this packet, so it is stored before the grid update activates
            // any items.
            this.eventInfoPacket = packet;
            this.UpdateGrid(packet.rewards);
        }

        protected override void UpdateItem(CollectEventRewardView item, EventRewardInfo data)
        {
            item.UpdateData(data);
        }

        protected override void SetItemActive(CollectEventRewardView item, bool flag, int idx)
        {
            item.SetActive(flag);
            item.SetCurrentReward(idx == this.eventInfoPacket.CurrentRewardIndex);
        }

        public void ClosePopup()
        {
            list.ForEach(view => view.SetActive(false));
        }
    }
}
