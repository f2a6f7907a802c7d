using System;
using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;

namespace EatMe.Mission
{
	/// <summary>
	/// The quest-complete popup: the claimed quest's name, description and reward, and a button that closes it.
	/// </summary>
	public class QuestCompletePopupView : MonoBehaviour, IQuestCompletePopupView
	{
		public event Action OnRequestClosePopupEvent;

		public Text taskName;
		public Text taskDescription;
		public Text rewardText;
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
			rewardText.text = LanguageManager.Instance.GetTextValue("FishBowlRarity_" + mission.Reward.rarity);
		}
	}
}
