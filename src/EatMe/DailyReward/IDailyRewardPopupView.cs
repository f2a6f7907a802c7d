/*
 * Contract for a daily-reward popup view: shows reward packet data and signals claim clicks.
 */
using Calleza.Packets;
using BranoVex.Util;
using System;

namespace EatMe.DailyReward
{
    public interface IDailyRewardPopupView : IView
    {
        void SetDailyRewardData(SM_DAILY_REWARD_INFO packet);

        event Action OnClickedClaim;
    }
}
