using Calleza.Packets;
using EatMe.GameData;
using EatMe.Scripts.GameData;
using BranoVex.Util;

namespace EatMe.Profile
{
	/// <summary>
	/// Shows a player's profile (public info and stats). On the player's own profile, opened from
	/// the lobby, the name can be edited; the new name goes to PlayerGameDataService.SetName.
	/// </summary>
	public class ProfilePopupController : PopupViewController<ProfilePopupController, IProfilePopupView>
	{
		private EMPublicPlayerInfoPD publicInfo;
		private bool allowNameEdit;

		/// <summary>
		/// Only the player's own profile, and only where the caller allowed it.
		/// </summary>
		private bool CanEditName
		{
			get { return allowNameEdit && publicInfo != null && publicInfo.uniqueId == GameDataContainer.PlayerData.PlayerId; }
		}

		protected override void Awake()
		{
			base.Awake();

			View.OnRequestClose += Hide;
			View.EditButtonClicked += OnEditButtonClicked;
			View.NameEditSubmitted += OnNameEditSubmitted;
		}

		public void ShowProfile(SM_PROFILE_RESPONSE profile, bool allowNameEdit)
		{
			this.publicInfo = profile.publicInfo;
			this.allowNameEdit = allowNameEdit;

			View.SetProfileData(profile.publicInfo, profile.stats);
			Show();
		}

		/// <summary>
		/// Where the name may not be edited, the view is redrawn, which leaves its edit field.
		/// </summary>
		private void OnEditButtonClicked()
		{
			if (!CanEditName)
			{
				View.Refresh();
			}
		}

		/// <summary>
		/// An unchanged name changes nothing; the view is redrawn either way.
		/// </summary>
		private void OnNameEditSubmitted(string name)
		{
			if (CanEditName && name != publicInfo.displayName)
			{
				Singleton<PlayerGameDataService>.Instance.SetName(name);
				publicInfo.displayName = name;
			}
			View.Refresh();
		}
	}
}
