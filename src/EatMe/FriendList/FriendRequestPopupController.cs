using System;
using BranoVex.Util;
using Calleza.Packets;
using EatMe.Profile;

namespace EatMe.FriendList
{
	/// <summary>
	/// The pending friend requests: accept or reject each (FriendService answers the server), or view the
	/// requester's profile. Shown with the friends page while requests wait.
	/// </summary>
	public class FriendRequestPopupController : PopupViewController<FriendRequestPopupController, FriendRequestsPopupView>
	{
		public event Action OnDisabled;

		protected override void Awake()
		{
			base.Awake();
			View.OnAcceptRequest += id => Answer(id, true);
			View.OnRejectRequest += id => Answer(id, false);
			View.OnProfilePopupRequest += id => Singleton<ProfileService>.Instance.RequestProfilePopupInfo(id);
			View.OnCloseButtonClicked += Hide;
		}

		public void Show(FriendDataBasePD[] requests)
		{
			if(requests.Length == 0)
			{
				return;
			}
			View.UpdateFriendRequestList(requests);
			Show();
		}

		private void Answer(long inviterId, bool accept)
		{
			Singleton<FriendService>.Instance.SendFriendInvitationResponse(inviterId, accept);
			FriendDataBasePD[] left = Array.FindAll(Singleton<FriendService>.Instance.FriendRequests, r => r.id != inviterId);
			if(left.Length == 0)
			{
				Hide();
			}
		}

		public override void Hide()
		{
			base.Hide();
			if(OnDisabled != null)
			{
				OnDisabled();
			}
		}
	}
}
