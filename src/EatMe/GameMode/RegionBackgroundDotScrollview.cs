/*
 * Fills a grid of region dots from popup data through the base grid and forwards the region index
 * of any clicked dot as its own event.
 */
using BranoVex.CustomScrollview;
using System;

namespace EatMe.GameMode
{
	public class RegionBackgroundDotScrollview : GridView<RegionBackgroundDotView, GameModePopupData>
	{
		public event Action<int> OnRequestSelectRegionByIndexEvent;

		public void UpdateDots(GameModePopupData[] datas)
		{
			UpdateGrid(datas);
		}

		protected override void UpdateItem(RegionBackgroundDotView item, GameModePopupData data)
		{
			item.UpdateDot(data);
		}

		/// <summary>
		/// Each dot's click is hooked here so the grid can relay it.
		/// </summary>
		protected override void RegisterEvents(RegionBackgroundDotView item)
		{
			item.OnRequestSelectRegionByIndex += OnRequestSelectRegionByIndex;
		}

		private void OnRequestSelectRegionByIndex(int idx)
		{
			if (OnRequestSelectRegionByIndexEvent != null)
			{
				OnRequestSelectRegionByIndexEvent(idx);
			}
		}
	}
}
