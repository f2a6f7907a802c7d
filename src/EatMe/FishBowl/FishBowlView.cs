/*
 * Declares two view contracts. The slot view is driven through its update methods into the empty,
 * locked, unlocking or unlocked look, gets seconds and cost as ints, and reports clicks and
 * finished animations back through events. Through its base interface it also answers
 * tutorial-action queries. The bowl view only swaps its image by rarity and region id.
 */
using Calleza.Packets;
using Calleza.Enums;

namespace EatMe.FishBowl
{
	public interface IFishBowlSlotView :      EatMe.Tutorial.IGetLobbyTutorialAction
    {
        void UpdateToUnlocked(FishBowlTemplate template);
        void UpdateToEmpty();
        void UpdateToLocked(FishBowlTemplate template);
        void UpdateToLockedWithAnimation(FishBowlTemplate template);
		void UpdateToUnlocking(FishBowlTemplate template, int timeLeftUntilUnlockSec, int costToForceUnlock);
        void UpdateUnlockTimeLeftCounter(int timeLeftInSec);
        event System.Action OnClicked;
        event System.Action OnAnimationCompleted;

        bool IsPlayFlyingAnimation
        {
            get;
        }
    }

    public interface IFishBowlView
    {
		void UpdateImage(FishBowlRarity type, sbyte regionId);
    }
}
