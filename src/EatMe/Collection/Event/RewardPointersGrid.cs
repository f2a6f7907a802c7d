/*
 * Places one marker per reward tier along a bar. UpdateGrid stores the event packet before passing
 * its rewards to the base grid, because UpdateItem needs that packet to position each marker.
 */
using UnityEngine;
using Calleza.Packets;

namespace EatMe.Collection.Event{
	public class RewardPointersGrid : GridView<RewardPointerView, EventRewardInfo> {
		public RectTransform rectTransform;

		SM_EVENT_INFO eventInfoPacket;

		public void UpdateGrid(SM_EVENT_INFO packet){
			eventInfoPacket = packet;
			UpdateGrid (packet.rewards);
		}

		protected override void UpdateItem (RewardPointerView item, EventRewardInfo data)
		{
			item.UpdateData (data);
			// Each marker sits at the averaged progress its own score would reach, times the bar
			// width. With tiers at 100 and 300 on a 400-wide bar, the markers land at 0.5 × 400 =
			// 200 and 1 × 400 = 400.
			item.UpdatePosition (GetAnchoredPositionByRatio (eventInfoPacket.GetTotalAvgRatioByScore (data.requiredScore)));
		}

		protected override void SetItemActive (RewardPointerView item, bool flag, int idx)
		{
			item.SetActive (flag);
		}

		public float GetAnchoredPositionByRatio(float ratio){
			return rectTransform.rect.width * ratio;
		}
	}
}
