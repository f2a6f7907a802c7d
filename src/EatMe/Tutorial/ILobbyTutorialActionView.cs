/*
 * View contract that shows a tutorial action, can hide, reset or bring itself to the front, and
 * signals through an event when the action is done.
 */
using BranoVex.Util;
using System;

namespace EatMe.Tutorial
{
	public interface ILobbyTutorialActionView :      IView
    {
        void ShowLobbyTutorialAction(LobbyTutorialAction action);
        void Hide();
        void Reset();
        void BringToFront();
        event Action OnActionDoneEvent;
    }

}
