/*
 * View contract that displays one fish by sbyte id with upgrade and coin flags, and raises events
 * for a byte skin choice, upgrades and skill info.
 */
using System;
using BranoVex.Util;

namespace EatMe.FishCollection
{
    public interface IFishStatsView : IView
    {
        void DisplayFishData(sbyte fishId, FishSet fishSet, bool upgradeAvail, bool hasEnoughCoins);
        event Action<byte> OnSelectSkin;
        event Action OnRequestUpgrade;
        event Action OnRequestSkillInfo;
    }
}
