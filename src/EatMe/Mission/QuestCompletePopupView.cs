using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Mission
{
	/// <summary>
	/// The quest-complete popup: the quest's name and description, and a button that closes it.
	/// </summary>
	public class QuestCompletePopupView : MonoBehaviour, IQuestCompletePopupView
	{
		public event Action OnRequestClosePopupEvent;

		public Text taskName;
		public Text taskDescription;
		public Button closeButton;

		void Awake()
		{
			closeButton.onClick.AddListener(() => {
				if(OnRequestClosePopupEvent != null)
				{
					OnRequestClosePopupEvent();
				}
			});
		}

		public void ShowPopup(Mission mission)
		{
			taskName.text = mission.TaskName;
			taskDescription.text = mission.TaskDescription;
		}
	}
}
