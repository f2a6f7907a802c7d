using EatMe.Config;
using EatMe.GameData;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using BranoVex.Util;

namespace EatMe.Tutorial {
	/// <summary>
	/// Asks a new player for a name. The name goes to the server (CM_SET_PLAYER_NAME) and the flag
	/// SETUP_PLAYER_NAME is stored, so the lobby doesn't ask again.
	/// </summary>
	public class SetupNameTutorialPopupController : PopupViewController<SetupNameTutorialPopupController, SetupNameTutorialPopupView> {
		protected override void Awake() {
			base.Awake();

			View.OnRequestSetNameEvent += OnRequestSetName;
		}

		/// <summary>
		/// The field starts with the name the player has now.
		/// </summary>
		public override void Show() {
			View.SetName(GameDataContainer.PlayerData.Name);
			base.Show();
		}

		void OnRequestSetName(string name) {
			Singleton<PlayerGameDataService>.Instance.SetName(name);
			ConfigService.Instance.SetPlayerPref(ConfigNames.SETUP_PLAYER_NAME, true);
			Hide();
		}
	}
}
