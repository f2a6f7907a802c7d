/*
 * Shows and closes the chest-and-coin tutorial. Show starts the loading indicator, zeroes
 * HAVENT_EAT_ANY_CHEST_N_COIN_COUNT and activates the view. When the view asks to close, it
 * requests a game join and then hides.
 */
using EatMe.Config;
using EatMe.Scripts.Util;
using EatMe.Tutorial.ChestAndCoin;
using BranoVex.Util;

namespace EatMe.Tutorial {
	public class ChestAndCoinTutorialPopupController : PopupViewController<ChestAndCoinTutorialPopupController, ChestAndCoinTutorialPopupView> {
		protected override void Awake() {
			base.Awake();

			View.OnRequestClosePopup += OnRequestClosePopup;
		}

		public override void Show() {
			Singleton<LoadingController>.Instance.StartLoading();
			// Reset the counter
			ConfigService.Instance.SetPlayerPref(ConfigNames.HAVENT_EAT_ANY_CHEST_N_COIN_COUNT, 0);
			base.Show();
			View.SetActive(true);
		}

		protected void OnRequestClosePopup() {
			Singleton<LobbyService>.Instance.OnRequestJoinGame();
			Hide();
		}

		public override void Hide() {
			base.Hide();
			View.SetActive(false);
		}
	}
}
