/*
 * Contract for a popup that shows one collected evolution by fish type, evolution and skin, and
 * signals close.
 */
using System;
using BranoVex.Util;
using EatMe.Character;

namespace EatMe.FishCollection
{
    public interface IEvoCollectedPopupView : IView
    {
        void UpdateFishSetData(FishType type, sbyte evo, int skin);
        event Action OnRequestCloseEvent;
    }
}
