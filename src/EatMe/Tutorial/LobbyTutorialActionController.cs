/*
 * Drives the view for one lobby tutorial step. Each controller joins a static list at
 * construction, and HideAllTooltips scans that list to hide every controller not locking input.
 * Callouts get their view through the base Initialize, while the other kinds load a view prefab
 * using the "Popup" tag. When the view reports its action done, the controller hides and raises
 * OnActionDoneEvent.
 */
using BranoVex.Util;
using System.Collections.Generic;
using System.Linq;
using System;

using EatMe.Scripts.Util;
using UnityEngine.UI;
using UnityEngine;
using Logger = BranoVex.Util.Debug;

namespace EatMe.Tutorial
{
	public class LobbyTutorialActionController : Controller<ILobbyTutorialActionView>
	{
		const string VIEW_PARENT_TAG = "Popup";
		LobbyTutorialAction action;

		static List<LobbyTutorialActionController> controllers = new List<LobbyTutorialActionController>();

		public LobbyTutorialActionController(LobbyTutorialAction action)
		{
			this.action = action;
			Initialize();
			controllers.Add(this);
		}

        public event System.Action OnActionDoneEvent;
        
		public bool IsShowing {get; private set;}
		public LobbyTutorialActionType actionType { get { return action.actionType; } }
		/// <summary>
		/// Input is locked only while a non-tooltip step is showing; tooltips and hidden steps do
		/// not lock it.
		/// </summary>
		public bool isLockedInput { get { return IsShowing && action.actionType != LobbyTutorialActionType.TOOLTIP; } }

		public static void HideAllTooltips()
		{
			controllers.Where(popup => !popup.isLockedInput).ToList().ForEach(popup => popup.Hide());
		}

		public override void Initialize()
		{
			if (action.actionType == LobbyTutorialActionType.CALLOUT)
				base.Initialize();
			else
				View = LoadViewHelper.LoadPrefab<ILobbyTutorialActionView>(VIEW_PARENT_TAG);

            View.OnActionDoneEvent += OnActionDone;
		}

		/// <summary>
		/// Replaces the stored action before applying the value, so the parameter is formatted into
		/// the new action's text.
		/// </summary>
		public void Show(LobbyTutorialAction action, object value = null)
		{
			this.action = action;
			SetDescriptionParam(value);
			Show();
		}

		public void Show()
		{
			IsShowing = true;
			View.ShowLobbyTutorialAction(action);
		}

		public void Hide()
		{
			IsShowing = false;
			View.Hide();
		}

        public void Reset()
        {
            View.Reset();
            Hide();
        }

		public void SetDescriptionParam(object value)
		{
			action.SetParam(value);
		}

		public void BringToFront()
		{
			View.BringToFront();
		}

		void OnActionDone()
		{
			Hide();

			if (OnActionDoneEvent != null) 
				OnActionDoneEvent();
		}
	}
}
