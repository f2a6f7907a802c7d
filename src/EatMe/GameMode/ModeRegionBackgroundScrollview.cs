/*
 * Horizontal pager for region backgrounds. Each 1365-wide cell is centred, so index 0 sits at
 * StartPos and each following index lies one cell further left. Selecting an index raises
 * OnCurrentIndexChanged if the index changed, then tweens the grid to that x. When a drag ends,
 * strong inertia steps one item in the drag direction; weaker inertia snaps to the nearest index
 * found from the scroll position.
 */
using System;
using BranoVex.CustomScrollview;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.GameMode {
	public class ModeRegionBackgroundScrollview : ACustomScrollview<RegionBackgroundView, GameModePopupData> {
		public ScrollRect scrollRect;

		public event Action<int> OnCurrentIndexChanged;

		private int currentIndex;

		/// <summary>
		/// With 3 items, StartPos is 2 * 1365 / 2 = 1365, so indexes 0, 1 and 2 map to x = 1365, 0
		/// and -1365.
		/// </summary>
		private float StartPos {
			get { return (list.Count - 1) * CellWidth / 2f; }
		}

		private float EndPos {
			get { return -StartPos; }
		}
		private float Length {
			get { return Mathf.Abs(EndPos - StartPos); }
		}

		private const float CellWidth = 1365f;

		private iTween tween;

		public override void Reposition() {
		}

		protected override void UpdateItem(RegionBackgroundView item, GameModePopupData data) {
			item.UpdateBackground(data);
		}

		public override void SelectItemById(int itemId) {
		}

		/// <summary>
		/// The index is broadcast before animating. Any running tween is destroyed first, so two
		/// tweens never move the grid at the same time.
		/// </summary>
		public override void SelectItem(int idx) {
			BoardcastCurrentIndexChanged(idx);

			Debug.LogFormat("SelectItem : {0} >> {1}", idx, GetPositionByIndex(idx));
			OnTweenCompleted();
			tween = iTween.MoveTo(grid, iTween.Hash(
				"x", GetPositionByIndex(idx),
				"oncomplete", new Action(OnTweenCompleted),
				"time", 0.5f,
				"easetype", iTween.EaseType.easeOutExpo,
				"islocal", true
			));
		}

		public override void SelectNextItem() {
			SelectItem(Mathf.Clamp(currentIndex + 1, 0, list.Count - 1));
		}

		public override void SelectPrevItem() {
			SelectItem(Mathf.Clamp(currentIndex - 1, 0, list.Count - 1));
		}

		protected override void OnInertiaForceUpdated(Vector2 moveInPixel) {
			Debug.LogFormat("OnInertiaForceUpdated : {0}", inertiaForce);
			// Inertia larger than the deceleration rate counts as a swipe: a negative x (dragging
			// left) moves to the next item and a positive x moves to the previous one.
			if (Mathf.Abs(inertiaForce.x) > decelerationRate) {
				if (Mathf.Sign(inertiaForce.x) < 0) {
					SelectNextItem();
				}
				else {
					SelectPrevItem();
				}
			}
			else {
				SnapToRegion();
			}
			// Inertia is stopped in every case, so the grid is moved only by the tween.
			StopInertiaForce();
		}

		protected void BoardcastCurrentIndexChanged(int idx) {
			// currentIndex starts at 0, so selecting index 0 first raises no event.
			if (currentIndex != idx) {
				currentIndex = idx;
				if (OnCurrentIndexChanged != null) {
					OnCurrentIndexChanged(idx);
				}
			}
		}

		protected void SnapToRegion() {
			SelectItem(GetIndexByNormalizatedPosition(scrollRect.horizontalNormalizedPosition));
		}

		/// <summary>
		/// With 5 items, a normalized position of 0.6 gives 0.6 / 0.25 = 2.4, which rounds to index
		/// 2. With a single item the divisor is infinite, so the result is 0.
		/// </summary>
		protected int GetIndexByNormalizatedPosition(float normalizedPosX) {
			var value = (normalizedPosX) / (1.0f / (list.Count - 1));
			Debug.LogFormat("GetIndexByNormalizatedPosition : {0} = {1} / (1/{2})", value, normalizedPosX, (list.Count - 1));
			return Mathf.Clamp(Mathf.RoundToInt(value), 0, list.Count - 1);
		}

		protected float GetPositionByIndex(int idx) {
			return StartPos - (idx * CellWidth);
		}

		/// <summary>
		/// This runs both as the tween's completion callback and before a new tween starts; the
		/// field is cleared either way.
		/// </summary>
		protected void OnTweenCompleted() {
			if (tween != null) {
				DestroyImmediate(tween);
			}
			tween = null;
		}
	}
}
