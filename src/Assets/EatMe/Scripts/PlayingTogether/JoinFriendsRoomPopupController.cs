using BranoVex.Util;
using EatMe.Scripts.Util;
using UnityEngine.UI;

namespace Assets.EatMe.Scripts.PlayingTogether
{
	/// <summary>
	/// Shown while this player waits in a friend's room; its cancel button leaves the room.
	/// </summary>
	public class JoinFriendsRoomPopupController : PopupController<JoinFriendsRoomPopupController>
	{
		public Button cancelButton;

		protected override void Awake()
		{
			base.Awake();
			cancelButton.onClick.AddListener(Singleton<JoinFriendsRoomService>.Instance.LeaveRoom);
		}

		public void CloseWindow()
		{
			if(isPopupShown)
			{
				Hide();
			}
		}

		public override void OnAndroidBackButtonClicked()
		{
			Singleton<JoinFriendsRoomService>.Instance.LeaveRoom();
		}
	}
}
