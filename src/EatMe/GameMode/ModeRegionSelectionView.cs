/*
 * Connects the region picker's arrow buttons and two scrollviews. The buttons step the background
 * scrollview. Index changes from either the background scrollview or the dot scrollview are
 * re-raised as OnRegionChangedEvent, with the index cast to a region id. UpdateData rebuilds both
 * scrollviews only when the selected region changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.GameMode {
	public class ModeRegionSelectionView : MonoBehaviour {
		public event Action<sbyte> OnRegionChangedEvent;

		public Button leftBtn;
		public Button rightBtn;

        public RegionBackgroundDotScrollview dotScrollview;
        public ModeRegionBackgroundScrollview backgroundScrollview;
		/// <summary>
		/// Starts at -1 so the first UpdateData call rebuilds the views, unless that call also
		/// passes -1.
		/// </summary>
		private sbyte selectedRegion = -1;

		void Awake() {
			leftBtn.onClick.AddListener(OnLeftClicked);
			rightBtn.onClick.AddListener(OnRightClicked);

			backgroundScrollview.OnCurrentIndexChanged += OnRegionChanged;
			dotScrollview.OnRequestSelectRegionByIndexEvent += OnRegionChanged;
		}

		private void OnRegionChanged(int index) {
			if (OnRegionChangedEvent != null) {
				// The scrollview index is passed on as the region id, so the order of the data
				// array decides which region each index means.
				OnRegionChangedEvent((sbyte) index);
			}
		}

		private void OnLeftClicked() {
			backgroundScrollview.SelectPrevItem();
		}

		private void OnRightClicked() {
			backgroundScrollview.SelectNextItem();
		}

		public void UpdateData(GameModePopupData[] datas, sbyte selectedRegion) {
			if (this.selectedRegion != selectedRegion) {
				this.selectedRegion = selectedRegion;
				backgroundScrollview.UpdateScrollviewItems(datas);
				// The region id is used directly as the index into datas.
				backgroundScrollview.SelectItem(selectedRegion);

				dotScrollview.UpdateDots(datas);
			}
		}
	}
}
