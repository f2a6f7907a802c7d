/*
 * Popup view contract reporting outer-button clicks, a selected GameType and closing, each event
 * paired with an On method.
 */
using System;

using Calleza.Enums;

using BranoVex.Util;

namespace EatMe.GameMode
{
	public interface IModeSelectionPopupView : IView
	{
		event Action OuterButtonClicked;
		event Action<GameType> ModeSelected;
		event Action Closed;

		void OnOuterButtonClicked();
		void OnModeSelected(GameType type);
		void OnClosed();
	}
}
