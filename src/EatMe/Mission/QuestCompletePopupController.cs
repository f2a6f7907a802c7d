using System;
using BranoVex.Util;

namespace EatMe.Mission
{
	/// <summary>
	/// Announces a quest the player has just completed; the lobby's tutorials and queued popups wait until it closes.
	/// </summary>
	public class QuestCompletePopupController : PopupViewController<QuestCompletePopupController, IQuestCompletePopupView>
	{
		public event Action OnQuestCompletePopupClosed;

		protected override void Awake()
		{
			base.Awake();
			View.OnRequestClosePopupEvent += OnRequestClosePopup;
		}

		public void ShowPopup(Mission mission)
		{
			View.ShowPopup(mission);
			Show();
		}

		private void OnRequestClosePopup()
		{
			Hide();
			if(OnQuestCompletePopupClosed != null)
			{
				OnQuestCompletePopupClosed();
			}
		}
	}
}
