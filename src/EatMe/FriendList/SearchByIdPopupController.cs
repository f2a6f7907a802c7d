/*
 * A popup whose id field is emptied on each Show; Send accepts only a positive whole number, asks
 * FriendService for that player's profile data and hides.
 */
using BranoVex.Util;
using UnityEngine.UI;

namespace EatMe.FriendList
{
	/// <summary>
	/// Finds a player by the id they share and opens that player's profile.
	/// </summary>
	public class SearchByIdPopupController : PopupController<SearchByIdPopupController>
	{
		public InputField playerIdInput;
		public Button sendButton;
		public Button closeButton;

		protected override void Awake()
		{
			base.Awake();
			sendButton.onClick.AddListener(OnSendClicked);
			closeButton.onClick.AddListener(Hide);
		}

		public override void Show()
		{
			playerIdInput.text = string.Empty;
			base.Show();
		}

		private void OnSendClicked()
		{
			long playerId;
			// For example " 42 " passes after Trim; 0, -5, letters or a number past long's range
			// fail, and the popup stays open with nothing sent.
			if(long.TryParse(playerIdInput.text.Trim(), out playerId) && playerId > 0)
			{
				Singleton<FriendService>.Instance.RequestProfileData(playerId);
				Hide();
			}
		}
	}
}
