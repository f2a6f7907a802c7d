using System.Collections.Generic;
using BranoVex.Network;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Packets;

namespace EatMe.OfflineReward
{
	/// <summary>
	/// Rewards the server kept for the player while offline: each SM_OFFLINE_REWARD is shown in the
	/// offline reward popup, one at a time, and claiming one sends its id back and shows the next.
	/// </summary>
	public class OfflineRewardService : Singleton<OfflineRewardService>
	{
		// The reward shown first, then the ones that wait for it to be claimed.
		private readonly Queue<SM_OFFLINE_REWARD> rewards = new Queue<SM_OFFLINE_REWARD>();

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
				rewards.Enqueue(offlineReward);
				if (rewards.Count == 1)
				{
					PopupController<OfflineRewardPopupController>.Instance.Show(offlineReward);
				}
			}
		}

		public void ClaimOfflineReward(long id)
		{
			Server.INSTANCE.SendPacket(new CM_CLAIM_OFFLINE_REWARD { id = id });
			rewards.Dequeue();
			if (rewards.Count > 0)
			{
				PopupController<OfflineRewardPopupController>.Instance.Show(rewards.Peek());
			}
		}
	}
}
