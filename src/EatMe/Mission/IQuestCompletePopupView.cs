/*
 * View contract that shows a popup for a given Mission and reports a close request.
 */
using System;
using BranoVex.Util;

namespace EatMe.Mission
{
    public interface IQuestCompletePopupView : IView
    {
        void ShowPopup(Mission mission);
        event Action OnRequestClosePopupEvent;
    }
}
