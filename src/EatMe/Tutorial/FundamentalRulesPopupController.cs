using EatMe.Config;
using EatMe.Scripts.Util;
using BranoVex.Util;

namespace EatMe.Tutorial {
	/// <summary>
	/// The game's basic rules, shown before joining a game after enough lost games; closing it joins
	/// the game.
	/// </summary>
	public class FundamentalRulesPopupController : PopupViewController<FundamentalRulesPopupController, FundamentalRulesPopupView> {
		protected override void Awake() {
			base.Awake();

			View.OnRequestCloseEvent += OnRequestClose;
		}

		/// <summary>
		/// Hide comes first so the popup is gone before joining the game.
		/// </summary>
		void OnRequestClose() {
			Hide();
			Singleton<LobbyService>.Instance.OnRequestJoinGame();
		}

		/// <summary>
		/// Each show adds to the show count, which doubles the losses needed for the next one, and
		/// starts the lose count again.
		/// </summary>
		public void ShowPopup() {
			Singleton<LoadingController>.Instance.StartLoading();
			ConfigService.Instance.AddCount(ConfigNames.SHOW_FUNDAMENTAL_RULES_COUNT);
			ConfigService.Instance.ResetCount(ConfigNames.PLAYER_LOSE_COUNT);

			Show();
		}
	}
}
