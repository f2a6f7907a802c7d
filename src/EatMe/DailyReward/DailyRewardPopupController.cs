/*
 * Popup that shows daily reward data. Clicking claim or pressing the Android back button asks
 * DailyRewardService to claim, then hides the popup.
 */
using BranoVex.Util;
using UnityEngine;
using BranoVex.Network;
using Calleza.Packets;
using BranoVex.Network.Packets;
using EatMe.FishBowl;

namespace EatMe.DailyReward {
  public class DailyRewardPopupController : PopupViewController<DailyRewardPopupController, IDailyRewardPopupView>, IPopupController {

    protected override void Awake() {
      base.Awake();
      View.OnClickedClaim += OnClickedClaim;
    }

    private void OnClickedClaim() {
      DailyRewardService.Instance.ClaimDailyReward();
      Hide();
    }

    public void QueueToShow(SM_DAILY_REWARD_INFO packet) {
      // Nothing is shown while the fish bowl popup is visible. The packet is not kept, so a later
      // call is needed to show it.
      if (FishBowlPopupController.Instance.isVisible == false) {
        View.SetDailyRewardData(packet);
        base.QueueShow();
      }
    }

    public override void OnAndroidBackButtonClicked() {
      OnClickedClaim();
    }
  }
}
