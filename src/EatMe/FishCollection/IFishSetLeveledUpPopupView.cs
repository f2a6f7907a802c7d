/*
 * View contract that shows a fish set at a given level and signals a close request through an
 * event.
 */
using System;
using BranoVex.Util;
using EatMe.FishCollection;

namespace EatMe.FishCollection
{
    public interface IFishSetLeveledUpPopupView : IView
    {
        void UpdateFishSetData(FishSet collection, int level);
        event Action OnRequestCloseEvent;
    }
}
