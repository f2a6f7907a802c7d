using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Packets;

namespace EatMe.OfflineReward
{
	/// <summary>
	/// Rewards the server kept for the player while offline: each SM_OFFLINE_REWARD is shown in the
	/// offline reward popup, and claiming one sends its id back.
	/// </summary>
	public class OfflineRewardService : Singleton<OfflineRewardService>
	{
		protected override void OnInitialized()
		{
			base.OnInitialized();
			Server.INSTANCE.RegisterPacketListeners(this);
		}

		/// <summary>
		/// A reward already on screen is not queued a second time.
		/// </summary>
		[PacketListener]
		private void OnReceivedOfflineReward(SM_OFFLINE_REWARD offlineReward)
		{
			if (!PopupController<OfflineRewardPopupController>.Instance.IsShowingReward(offlineReward.id))
			{
				PopupController<OfflineRewardPopupController>.Instance.Show(offlineReward);
			}
		}

		public void ClaimOfflineReward(long id)
		{
			Server.INSTANCE.SendPacket(new CM_CLAIM_OFFLINE_REWARD { id = id });
		}
	}
}
