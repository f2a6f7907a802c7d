using System;
using System.Collections.Generic;
using Calleza.Packets;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Debug = BranoVex.Util.Debug;

namespace EatMe.Profile
{
	/// <summary>
	/// Asks the server for a player's profile (CM_PROFILE_REQUEST) and hands the answer to whoever
	/// asked: a callback, or the profile popup.
	/// </summary>
	public class ProfileService : Singleton<ProfileService>
	{
		/// <summary>
		/// One caller waiting for the profile of a player.
		/// </summary>
		private class ProfileRequest
		{
			public Action<SM_PROFILE_RESPONSE> onReceived;
			public Action<SM_PROFILE_NOT_EXIST_RESPONSE> onNotExist;
		}

		/// <summary>
		/// Callers waiting, by player id. One answer serves every caller waiting for that id.
		/// </summary>
		private readonly Dictionary<long, List<ProfileRequest>> pendingRequests = new Dictionary<long, List<ProfileRequest>>();

		protected override void OnInitialized()
		{
			base.OnInitialized();
			Server.INSTANCE.RegisterPacketListeners(this);
		}

		#region public

		/// <summary>
		/// Opens the profile popup of the player once the server answers. The player's own
		/// profile lets them edit their name only when allowNameEdit is set (the lobby's taps).
		/// </summary>
		public void RequestProfilePopupInfo(long playerId, bool allowNameEdit = false)
		{
			RequestProfileInfo(playerId,
				(SM_PROFILE_RESPONSE profile) => {
					PopupController<ProfilePopupController>.Instance.ShowProfile(profile, allowNameEdit);
				},
				(SM_PROFILE_NOT_EXIST_RESPONSE notExist) => {
					Debug.LogWarningFormat("[ProfileService] No profile for player {0}", notExist.uniqueId);
				}
			);
		}

		/// <summary>
		/// Sends CM_PROFILE_REQUEST; onReceived gets SM_PROFILE_RESPONSE, onNotExist gets
		/// SM_PROFILE_NOT_EXIST_RESPONSE. Either may be null.
		/// </summary>
		public void RequestProfileInfo(long playerId, Action<SM_PROFILE_RESPONSE> onReceived, Action<SM_PROFILE_NOT_EXIST_RESPONSE> onNotExist)
		{
			List<ProfileRequest> requests;
			if (!pendingRequests.TryGetValue(playerId, out requests))
			{
				requests = pendingRequests[playerId] = new List<ProfileRequest>();
			}
			requests.Add(new ProfileRequest { onReceived = onReceived, onNotExist = onNotExist });

			Server.INSTANCE.SendPacket(new CM_PROFILE_REQUEST { uniqueId = playerId });
		}

		#endregion
		//--------------------------------------------------------------------------
		#region packet listeners

		[PacketListener]
		private void OnProfileReceived(SM_PROFILE_RESPONSE packet)
		{
			foreach (var request in TakeRequests(packet.publicInfo.uniqueId))
			{
				request.onReceived(packet);
			}
		}

		[PacketListener]
		private void OnProfileNotExist(SM_PROFILE_NOT_EXIST_RESPONSE packet)
		{
			foreach (var request in TakeRequests(packet.uniqueId))
			{
				if (request.onNotExist != null)
				{
					request.onNotExist(packet);
				}
			}
		}

		#endregion
		//--------------------------------------------------------------------------
		#region private

		/// <summary>
		/// The callers waiting for the player, removed from the waiting list. An answer nobody
		/// asked for gives none.
		/// </summary>
		private List<ProfileRequest> TakeRequests(long playerId)
		{
			List<ProfileRequest> requests;
			if (pendingRequests.TryGetValue(playerId, out requests))
			{
				pendingRequests.Remove(playerId);
				return requests;
			}
			return new List<ProfileRequest>();
		}

		#endregion
	}
}
