/*
 * View contract exposing info and join click events, each paired with a matching On method.
 */
using System;

using BranoVex.Util;

namespace EatMe.GameMode
{
	public interface IModeBoxView : IView
	{
		event Action<object> InfoButtonClicked;
		event Action JoinButtonClicked;

		void OnInfoButtonClicked();
		void OnJoinButtonClicked();
	}
}
