using System;
using EatMe.UI.Bubble;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tutorial
{
	/// <summary>
	/// Overlay of one lobby tutorial step, with the step's text in a bubble.
	/// TOOLTIP: done on the next tap anywhere. CALLOUT: points at its button, leaves the screen free,
	/// done when that button is tapped. FORCE_CLICK: dims the screen, brings its button (or the given
	/// transform) to the front, done when the button is tapped. FORCE_INTRO: dims the screen, done on
	/// the bubble's OK.
	/// </summary>
	public class LobbyTutorialActionView : MonoBehaviour, ILobbyTutorialActionView
	{
		/// <summary>
		/// Darkens the screen behind the forced steps.
		/// </summary>
		public GameObject dim;
		/// <summary>
		/// Full-screen and see-through: it takes every tap that doesn't belong to the step.
		/// </summary>
		public Button blocker;
		public BubbleMsgView bubble;

		protected LobbyTutorialAction action;

		/// <summary>
		/// The transform brought to the front, and where it came from, to put it back on hide.
		/// </summary>
		protected Transform frontTrm;
		protected Transform frontTrmParent;
		protected int frontTrmSiblingIndex;

		public event Action OnActionDoneEvent;

		#region Unity Events

		void Awake()
		{
			blocker.onClick.AddListener(OnBlockerClicked);
			bubble.OnOkButtonClicked += OnActionDone;
			// Loaded hidden; the first step shows it.
			gameObject.SetActive(false);
		}

		#endregion

		#region ILobbyTutorialActionView

		public void ShowLobbyTutorialAction(LobbyTutorialAction action)
		{
			// The previous step's button and front transform are let go before the new step
			// takes them.
			Release();
			this.action = action;

			gameObject.SetActive(true);
			bool isForced = action.actionType == LobbyTutorialActionType.FORCE_CLICK || action.actionType == LobbyTutorialActionType.FORCE_INTRO;
			dim.SetActive(isForced);
			blocker.gameObject.SetActive(action.actionType != LobbyTutorialActionType.CALLOUT);

			if (action.bringToFrontTrm != null)
				BringTransformToFront(action.bringToFrontTrm);
			// The game's own listener on the button was added first, so it runs before the step
			// is done.
			if (action.actionBtn != null)
				action.actionBtn.onClick.AddListener(OnActionDone);

			bubble.Init(action.bubbleData);
			bubble.SetText(action.description);
			bubble.Show(true);
			bubble.BringToFront();
		}

		public void Hide()
		{
			Release();
			gameObject.SetActive(false);
		}

		public void Reset()
		{
			Hide();
			action = null;
			bubble.SetText(string.Empty);
		}

		public void BringToFront()
		{
			transform.SetAsLastSibling();
		}

		#endregion

		#region Helpers

		private void OnBlockerClicked()
		{
			// Only a tooltip closes on a tap elsewhere; forced steps wait for their own button.
			if (action != null && action.actionType == LobbyTutorialActionType.TOOLTIP)
				OnActionDone();
		}

		private void OnActionDone()
		{
			if (OnActionDoneEvent != null)
				OnActionDoneEvent();
		}

		/// <summary>
		/// Moves the transform into the overlay, above the dim, keeping where it is on screen.
		/// </summary>
		private void BringTransformToFront(Transform trm)
		{
			frontTrm = trm;
			frontTrmParent = trm.parent;
			frontTrmSiblingIndex = trm.GetSiblingIndex();
			trm.SetParent(transform, true);
		}

		private void Release()
		{
			if (action != null && action.actionBtn != null)
				action.actionBtn.onClick.RemoveListener(OnActionDone);

			if (frontTrm != null)
			{
				frontTrm.SetParent(frontTrmParent, true);
				frontTrm.SetSiblingIndex(frontTrmSiblingIndex);
				frontTrm = null;
			}
		}

		#endregion
	}
}
