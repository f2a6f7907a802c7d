/*
 * View contract that shows a FishSet for the evolution tutorial and reports a close request.
 */
using EatMe.FishCollection;
using BranoVex.Util;
using System;

namespace EatMe.Tutorial
{
    public interface IEvolutionTutorialPopupView : IView
    {
        event Action OnRequestClosePopupEvent;
        void Show(FishSet fishSet);
    }
}
