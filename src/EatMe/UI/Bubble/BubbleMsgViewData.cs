/*
 * Serializable bubble settings applied by BubbleMsgView.Init; the size defaults to 200 by 100, and
 * ShowFish is hidden from the inspector.
 */
using UnityEngine;

namespace EatMe.UI.Bubble
{
	[System.Serializable]
	public class BubbleMsgViewData
	{
		private static Vector2 DEFAULT_SIZE = new Vector2(200,100);
		
		public Vector2 DefaultSize = DEFAULT_SIZE;
		public bool FlipX;
		public bool FlipY;
		public Transform PointingTarget;
		[HideInInspector]
		public bool ShowFish;
	}
}
