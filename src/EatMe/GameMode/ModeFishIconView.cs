/*
 * Shows the selected fish's icon and its level for a region entry. The level text turns red when
 * the fish is below the region's required level.
 */
using EatMe.Util;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.GameMode {
	public class ModeFishIconView : BasicView {
		public FishIcon fishIcon;
		public Color normalLevelBgColor;
		public Color lockedLevelBgColor;
		public Image levelBg;
		public Image levelAlphaBg;
		public TextMeshProUGUI fishLevelText;

		private void SetFishIcon(sbyte fishId, sbyte skin) {
			fishIcon.SetFish((Character.FishType) fishId, 0, skin);
		}

		private void SetRegionLevelRequirement(int level, int currentFishLevel) {
			fishLevelText.text = currentFishLevel.ToString();
			// For example, a fish at level 2 in a region that needs level 4 shows "2" in red; at
			// level 4 or higher the text is white.
			fishLevelText.color = currentFishLevel >= level ? Color.white : Color.red;
		}

		public void UnloadFishIcon() {
			fishIcon.UnloadFishIcon();
		}

		public void UpdateData(GameModePopupData data) {
			SetFishIcon(data.FishId, data.SkinId);
			SetRegionLevelRequirement(data.RegionRequireLevel, data.FishLevel);
		}
	}
}
