using System;
using UnityEngine;

namespace EatMe.FriendList
{
	/// <summary>
	/// A gift box in the gift-box popup's grid; it opens when tapped and reports its opening done.
	/// </summary>
	public class GiftBoxItemView : MonoBehaviour
	{
		public event Action OnOpenAnimationCompletedEvent;

		public bool IsOpening { get; private set; }

		public void UpdateItem(GiftBoxItemData data)
		{
			IsOpening = false;
		}

		public void SetActive(bool flag)
		{
			gameObject.SetActive(flag);
		}

		public void Open()
		{
			if(OnOpenAnimationCompletedEvent != null)
			{
				OnOpenAnimationCompletedEvent();
			}
		}
	}
}
