/*
 * Contract for a fish-bowl reward popup view. It receives rewards with their rarity and region,
 * can be exhibited or force-closed, and reports close, feed and tutorial requests.
 */
using System;
using BranoVex.Util;
using Calleza.Enums;
using EatMe.Tutorial;

namespace EatMe.FishBowl
{
    public interface IFishBowlRewardPopupView : IView
    {
        void UpdateRewards(FishBowlRewardData[] rewards, FishBowlRarity rarity, sbyte regionId);
        void Exhibit();

        event Action OnRequestClose;
        event Action OnRequestFeedFish;
        event Action<LobbyTutorialAction> OnRequestLobbyTutorial;
        void ForceClosePopup();
    }
}
