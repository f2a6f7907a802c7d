/*
 * Fills the region info labels from one GameModePopupData: a localized level caption, the region's
 * required level and its name, localized by key.
 */
using EatMe.Util;
using TMPro;
using UnityEngine.UI;

namespace EatMe.GameMode {
	public class ModeRegionInfoView : BasicView {
		public Text levelText;
		public TextMeshProUGUI regionLevelText;
		public Text regionNameText;

		public void UpdateData(GameModePopupData data) {
			levelText.text = GetLocalization("LEVEL");
			regionLevelText.text = data.RegionRequireLevel.ToString();
			regionNameText.text = GetLocalization(data.RegionNameKey);
		}
	}
}
