/*
 * Holds the latest daily reward info from the server and tells listeners whether a reward can be
 * claimed. Receiving info or a claim confirmation re-broadcasts that state. A claim request is
 * sent only while MayClaimDay is above -1.
 */
using BranoVex.Network;
using BranoVex.Network.Packets;
using Calleza.Packets;
using UnityEngine;
using BranoVex.Util;

namespace EatMe.DailyReward {
  public class DailyRewardService : Singleton<DailyRewardService> {

    public event System.Action<bool> DailyRewardGiftBoxAnimation;

    private SM_DAILY_REWARD_INFO dailyRewardPacket;
    /// <summary>
    /// This is -1 when no info has been received; after a claim confirmation it is set to -1.
    /// </summary>
    public sbyte MayClaimDay {
      get {
        return (dailyRewardPacket != null) ? dailyRewardPacket.mayClaimDay :
            (sbyte)-1;
      }
    }

    protected override void OnInitialized() {
      base.OnInitialized();
      Server.INSTANCE.RegisterPacketListeners(this);
    }

    [PacketListener]
    private void OnReceivedDailyReward(SM_DAILY_REWARD_INFO dailyRewardInfo) {
      dailyRewardPacket = dailyRewardInfo;
      BoardcastDailyRewardGiftBoxAnimation();
    }

    [PacketListener]
    private void OnReceiveClaim(SM_CLAIM_DAILY_REWARD rewardClaimInfo) {
      PopupController<DailyRewardPopupController>.Instance.Hide();

      if (dailyRewardPacket != null) {
        // Marks the cached packet as claimed locally, so MayClaimDay drops to -1 without waiting
        // for new info.
        dailyRewardPacket.mayClaimDay = -1;
      }

      BoardcastDailyRewardGiftBoxAnimation();
    }

    public void TryQueueToPromptPopup() {
      PopupController<DailyRewardPopupController>.Instance.QueueToShow(dailyRewardPacket);
    }

    public void ClaimDailyReward() {
      if (this.MayClaimDay > -1) {
        Server.INSTANCE.SendPacket(new CM_CLAIM_DAILY_REWARD());
      }
    }

    private void BoardcastDailyRewardGiftBoxAnimation() {
      if (this.DailyRewardGiftBoxAnimation != null) {
        this.DailyRewardGiftBoxAnimation(this.MayClaimDay > -1);
      }
    }
  }
}
