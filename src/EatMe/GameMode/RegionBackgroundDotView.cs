/*
 * One region dot: its colour marks whether its region is selected, and a click reports the region
 * id it last received.
 */
using BranoVex.CustomScrollview;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.GameMode
{
	public class RegionBackgroundDotView : MonoBehaviour, ICustomScrollviewItem
	{
		public event Action<int> OnRequestSelectRegionByIndex;

		public Image image;
		public Button button;
		public Color activeColor;
		public Color normalColor;

		private const float CROSS_FADE_COLOR_DURACTION_SEC = .5f;

		/// <summary>
		/// Set in UpdateDot; until then it holds 0.
		/// </summary>
		public int ItemId { get; private set; }
		public float Alpha
		{
			get { return image.color.a; }
			// A zero duration makes the alpha change apply at once, ignoring time scale.
			set { image.CrossFadeAlpha(value, 0, true); }
		}

		void Awake()
		{
			button.onClick.AddListener(OnClicked);
		}

		private void OnClicked()
		{
			if (OnRequestSelectRegionByIndex != null)
			{
				OnRequestSelectRegionByIndex(ItemId);
			}
		}

		public void UpdateDot(GameModePopupData data)
		{
			ItemId = data.RegionId;
			image.color = data.IsSelected ? activeColor : normalColor;
		}
	}
}
