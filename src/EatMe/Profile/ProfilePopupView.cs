/*
 * Draws the data given to SetProfileData and turns button taps into the three events; it changes
 * no data itself. Awake wires each button to a handler that raises its event, and the listening
 * controller decides what follows. Refresh reads the stored fields, so SetProfileData must come
 * first.
 */
using System;
using Calleza.Packets;
using EatMe.Scripts.GameData;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Profile
{
	/// <summary>
	/// The profile popup: name, trophies and game stats of a player. The edit button, shown only
	/// on the player's own profile, swaps the name for a field whose text is sent on submit.
	/// </summary>
	public class ProfilePopupView : MonoBehaviour, IProfilePopupView
	{
		#region Events Implementation

		public event Action OnRequestClose;
		public event Action EditButtonClicked;
		public event Action<string> NameEditSubmitted;

		#endregion

		#region UI Reference

		public Text nameText;
		public Text trophiesText;
		public Text bestTrophiesText;
		public Text bestScoreText;
		public Text gamesPlayedText;
		public Text gamesWonText;
		public Text topOneText;
		public Text collectedFishText;

		public Button closeButton;
		public Button editButton;
		public GameObject nameEditPanel;
		public InputField nameInputField;
		public Button submitNameButton;

		#endregion

		/// <summary>
		/// The controller holds the same info object and writes the new name into it, so a later
		/// Refresh shows that name.
		/// </summary>
		private EMPublicPlayerInfoPD publicInfo;
		private EatMePlayerStatsPD playerStats;

		private void Awake()
		{
			closeButton.onClick.AddListener(OnCloseClicked);
			editButton.onClick.AddListener(OnEditClicked);
			submitNameButton.onClick.AddListener(OnSubmitNameClicked);
		}

		public void SetProfileData(EMPublicPlayerInfoPD publicProfileInfo, EatMePlayerStatsPD playerStats)
		{
			this.publicInfo = publicProfileInfo;
			this.playerStats = playerStats;
			Refresh();
		}

		/// <summary>
		/// Draws the data last given and closes the name field.
		/// </summary>
		public void Refresh()
		{
			nameText.text = publicInfo.displayName;
			trophiesText.text = playerStats.trophies.ToString();
			bestTrophiesText.text = playerStats.bestTrophies.ToString();
			bestScoreText.text = playerStats.bestScore.ToString();
			gamesPlayedText.text = playerStats.gamesPlayed.ToString();
			gamesWonText.text = playerStats.gamesWon.ToString();
			topOneText.text = playerStats.topOneCnt.ToString();
			// The fish count is the length of the collected-fishes array.
			collectedFishText.text = publicInfo.collectedFishes.Length.ToString();

			nameText.gameObject.SetActive(true);
			nameEditPanel.SetActive(false);
			// This shows the button for the player's own profile only; the controller also checks
			// whether editing was allowed.
			editButton.gameObject.SetActive(publicInfo.uniqueId == GameDataContainer.PlayerData.PlayerId);
		}

		private void OnCloseClicked()
		{
			if (OnRequestClose != null)
			{
				OnRequestClose();
			}
		}

		private void OnEditClicked()
		{
			// The panel opens before the event is raised, so the controller's Refresh, when
			// editing isn't allowed, closes it again.
			nameInputField.text = publicInfo.displayName;
			nameText.gameObject.SetActive(false);
			nameEditPanel.SetActive(true);

			if (EditButtonClicked != null)
			{
				EditButtonClicked();
			}
		}

		private void OnSubmitNameClicked()
		{
			if (NameEditSubmitted != null)
			{
				// The text goes out as typed; the controller ignores it when it equals the current
				// name.
				NameEditSubmitted(nameInputField.text);
			}
		}
	}
}
