/*
 * Singleton service that owns one ModeSelectionPopupController, created together with the service;
 * its initialization adds nothing beyond the base class.
 */
using EatMe.Character;
using EatMe.Scripts.GameData;
using BranoVex.Util;

namespace EatMe.GameMode {
	public class GameModeService : Singleton<GameModeService> {
		private readonly ModeSelectionPopupController modeSelectionPopupController = new ModeSelectionPopupController();

		protected override void OnInitialized() {
			base.OnInitialized();
		}
	}
}
