/*
 * A marker for one reward tier that shows the tier's required score and slides horizontally along
 * its parent.
 */
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using TMPro;
using Calleza.Packets;
using EatMe.Util;

namespace EatMe.Collection.Event{
	public class RewardPointerView : BasicView {
		public RectTransform rectTransform;

		public TextMeshProUGUI requiredScoreText;

		Vector2 anchoredPosition;
	
		/// <summary>
		/// anchoredPosition is a struct returned by value, so it is copied, has only x changed, and
		/// is assigned back, which keeps y.
		/// </summary>
		public void UpdatePosition(float x){
			anchoredPosition = rectTransform.anchoredPosition;
			anchoredPosition.x = x;
			rectTransform.anchoredPosition = anchoredPosition;
		}

		public void UpdateData(EventRewardInfo packet){
			requiredScoreText.text = packet.requiredScore.ToString();
		}
	}
}
