using EatMe.Config;
using EatMe.Scripts.Util;
using BranoVex.Util;

namespace EatMe.Tutorial {
	/// <summary>
	/// Skill tutorial shown before joining a game; closing it joins the game.
	/// </summary>
	public class SkillTutorialPopupController : PopupViewController<SkillTutorialPopupController, SkillTutorialPopupView> {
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
		/// Loading starts and the skill-tutorial counters are updated before the popup is shown.
		/// </summary>
		public void ShowPopup() {
			Singleton<LoadingController>.Instance.StartLoading();
			ConfigService.Instance.AddCount(ConfigNames.SHOW_SKILL_TUTORIAL_COUNT);
			ConfigService.Instance.ResetCount(ConfigNames.HAVENT_USE_SKILL_IN_GAME_COUNT);

			Show();
			View.ShowPopup();
		}
	}
}
