using System;
using BranoVex.Util;

namespace EatMe.Tutorial
{
	/// <summary>
	/// Shows one tooltip at a time over the lobby and the popups, through the lobby tutorial view.
	/// A new tooltip replaces the one showing; OnActionDoneEvent tells when the player has closed it.
	/// </summary>
	public class TooltipService : Singleton<TooltipService>
	{
		/// <summary>
		/// Made on the first tooltip and kept; every later tooltip reuses its view.
		/// </summary>
		private LobbyTutorialActionController tooltip;

		public event Action OnActionDoneEvent;

		#region Public Members

		/// <summary>
		/// Shows the action's text, formatted with value when one is given (e.g. the battles still
		/// needed to unlock a page). A null action, as a view gives for a state it doesn't know,
		/// shows nothing.
		/// </summary>
		public void ShowTooltip(LobbyTutorialAction action, object value = null)
		{
			if (action == null)
				return;

			if (tooltip == null)
			{
				tooltip = new LobbyTutorialActionController(action);
				tooltip.OnActionDoneEvent += OnActionDone;
			}

			tooltip.Show(action, value);
			tooltip.BringToFront();
		}

		#endregion

		private void OnActionDone()
		{
			if (OnActionDoneEvent != null)
				OnActionDoneEvent();
		}
	}
}
