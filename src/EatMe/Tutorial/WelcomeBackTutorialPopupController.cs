/*
 * Shows the welcome-back tutorial view. When the view finishes, Hide records the tutorial as seen,
 * deactivates the view, closes the popup and opens the evolution tutorial.
 */
using EatMe.Config;
using EatMe.Scripts.Util;
using BranoVex.Util;

namespace EatMe.Tutorial {
	public class WelcomeBackTutorialPopupController : PopupViewController<WelcomeBackTutorialPopupController, WelcomeBackTutorialPopupView> {
		protected override void Awake() {
			base.Awake();

			View.OnTutorialFinished += Hide;
		}

		public override void Hide() {
			ConfigService.Instance.SetPlayerPref(ConfigNames.TUTORIAL_WELCOME_BACK, true);
			View.SetActive(false);
			base.Hide();

			PopupController<EvolutionTutorialPopupController>.Instance.ShowPopup(false);
		}

		public override void Show() {
			base.Show();
			View.SetActive(true);
		}
	}
}
