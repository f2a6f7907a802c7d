using BranoVex.Util;
using UnityEngine.UI;

namespace EatMe.FriendList
{
	/// <summary>
	/// After a battle, offers to send a friend request to a player of that battle.
	/// </summary>
	public class PostBattleInvitePopupController : PopupController<PostBattleInvitePopupController>
	{
		public Text playerName;
		public Button inviteButton;
		public Button closeButton;

		private IPotentialFriendData player;

		protected override void Awake()
		{
			base.Awake();
			inviteButton.onClick.AddListener(OnInviteClicked);
			closeButton.onClick.AddListener(Hide);
		}

		public void Show(IPotentialFriendData player)
		{
			this.player = player;
			playerName.text = player.DisplayName;
			Show();
		}

		private void OnInviteClicked()
		{
			Singleton<FriendService>.Instance.SendFriendInvitation(player.Id);
			Hide();
		}
	}
}
