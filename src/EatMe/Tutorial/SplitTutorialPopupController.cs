/*
 * Opens the split tutorial. ShowPopup starts loading, adds to the shown count, resets the no-split
 * count, shows the popup and starts the animation. A close request hides it, then joins a game.
 */
using EatMe.Config;
using EatMe.Scripts.Util;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.Tutorial {
	public class SplitTutorialPopupController : PopupViewController<SplitTutorialPopupController, SplitTutorialPopupView> {
		protected override void Awake() {
			base.Awake();

			View.OnRequestCloseEvent += OnRequestClose;
		}

		void OnRequestClose() {
			Hide();
			Singleton<LobbyService>.Instance.OnRequestJoinGame();
		}
        
		public void ShowPopup() {
			Singleton<LoadingController>.Instance.StartLoading();
			ConfigService.Instance.AddCount(ConfigNames.SHOW_SPLIT_TUTORIAL_COUNT);
			ConfigService.Instance.ResetCount(ConfigNames.HAVENT_SPLIT_IN_GAME_COUNT);

			Show();
			View.ShowPopup();
		}
	}
}
