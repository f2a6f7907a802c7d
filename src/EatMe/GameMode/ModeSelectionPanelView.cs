/*
 * Drives the game-mode panel: Awake wires the five buttons and fills their labels from
 * localization, then clicks become three outward events carrying a tutorial action for an info
 * tooltip, the chosen GameType, or a bare change-fish request. The timed button always maps to
 * GameType.DEATH_MATCH and the endless button to GameType.PRACTICE. UpdateData is the only inbound
 * path; it applies one region's data to the region lock views and the endless-mode gate.
 */
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using Calleza.Enums;
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.GameMode
{
	public class ModeSelectionPanelView : BasicView
	{
		public event Action<LobbyTutorialAction> OnRequestGameModeInfoEvent;

		public event Action<GameType> OnRequestSelectGameModeEvent;

		public event Action OnRequestChangeFishEvent;

		public Button timedModeBtn;
		public Button endlessModeBtn;
		public Button timedModeInfoBtn;
		public Button endlessModeInfoBtn;
		public Button changeFishBtn;
		public Text timedModeText;
		public Text endlessModeText;
		public Text changeFishText;
		public Text regionLockDescText;
		public Text endlessModeLockedText;
		public CanvasGroup UnlockedView;
		public CanvasGroup LockedView;
		public CanvasGroup EndlessModeOverlay;
		public BubbleMsgViewData timedModeBubbleData;
		public BubbleMsgViewData endlessModeBubbleData;

		/// <summary>
		/// Filled with the GameType enum name, so DEATH_MATCH yields the key
		/// GAMEMODE_DEATH_MATCH_INFORMATION.
		/// </summary>
		private const string GAMEMODE_TOOLTIP_KEY_FORMAT = "GAMEMODE_{0}_INFORMATION";
		private const string GAMEMODE_KEY_FORMAT = "GAMEMODE_{0}";

		private const string GAMEMODE_REGION_LOCKED_MSG_FORMAT_KEY = "GAMEMODE_REGION_LOCKED_MSG";
		private const string GAMEMODE_REQUIREMENT_FORMAT_KEY = "GAMEMODE_REQUIREMENT";

		void Awake()
		{
			timedModeBtn.onClick.AddListener(OnTimedModeClicked);
			timedModeInfoBtn.onClick.AddListener(OnTimedModeInfoClicked);
			endlessModeBtn.onClick.AddListener(OnEndlessModeClicked);
			endlessModeInfoBtn.onClick.AddListener(OnEndlessModeInfoClicked);
			changeFishBtn.onClick.AddListener(OnChangeFishClicked);

			// The enum name fills the format, e.g. PRACTICE gives the key GAMEMODE_PRACTICE.
			timedModeText.text = GetLocalization(string.Format(GAMEMODE_KEY_FORMAT, GameType.DEATH_MATCH));
			endlessModeText.text = GetLocalization(string.Format(GAMEMODE_KEY_FORMAT, GameType.PRACTICE));
			changeFishText.text = GetLocalization("GAMEMODE_CHANGE_FISH");
		}

		private void OnChangeFishClicked()
		{
			if (OnRequestChangeFishEvent != null)
			{
				OnRequestChangeFishEvent();
			}
		}

		private void OnTimedModeInfoClicked()
		{
			BoardcastRequestGameModeInfo(GameType.DEATH_MATCH);
		}

		private void OnEndlessModeInfoClicked()
		{
			BoardcastRequestGameModeInfo(GameType.PRACTICE);
		}

		private void OnTimedModeClicked()
		{
			BoardcastRequestSelectGameMode(GameType.DEATH_MATCH);
		}

		private void OnEndlessModeClicked()
		{
			BoardcastRequestSelectGameMode(GameType.PRACTICE);
		}

		private void BoardcastRequestGameModeInfo(GameType type)
		{
			if (OnRequestGameModeInfoEvent != null)
			{
				// Pairs the bubble layout for the mode with its localized info text; with no
				// listener the null check comes first, so no text is looked up.
				OnRequestGameModeInfoEvent(new LobbyTutorialAction(GetBubbleData(type), GetLocalization(string.Format(GAMEMODE_TOOLTIP_KEY_FORMAT, type))));
			}
		}

		private void BoardcastRequestSelectGameMode(GameType type)
		{
			if (OnRequestSelectGameModeEvent != null)
			{
				OnRequestSelectGameModeEvent(type);
			}
		}

		private BubbleMsgViewData GetBubbleData(GameType type)
		{
			switch (type)
			{
				case GameType.DEATH_MATCH: return timedModeBubbleData;
				case GameType.PRACTICE: return endlessModeBubbleData;
				// Any other GameType yields null, so an info request for it would carry no bubble
				// data.
				default: return null;
			}
		}

		/// <summary>
		/// Exactly one of the two groups is shown: at equal levels the unlocked view wins, e.g.
		/// level 10 with fish level 10 shows UnlockedView.
		/// </summary>
		private void SetRegionLevelRequirement(int level, int currentFishLevel)
		{
			regionLockDescText.text = string.Format(GetLocalization(GAMEMODE_REGION_LOCKED_MSG_FORMAT_KEY), level);
			SetCanvasGroupActive(UnlockedView, currentFishLevel >= level);
			SetCanvasGroupActive(LockedView, currentFishLevel < level);
		}

		/// <summary>
		/// remain counts games still needed; at 0 or below the button becomes clickable and the
		/// overlay hides, while 3 keeps it locked and puts 3 into the requirement text.
		/// </summary>
		private void SetEndlessModeUnlockRemain(int remain)
		{
			endlessModeLockedText.text = string.Format(GetLocalization(GAMEMODE_REQUIREMENT_FORMAT_KEY), remain);
			endlessModeBtn.interactable = remain <= 0;
			SetCanvasGroupActive(EndlessModeOverlay, remain > 0);
		}

		/// <summary>
		/// The endless-mode gate is applied first, then the region lock, both from the same data
		/// object.
		/// </summary>
		public void UpdateData(GameModePopupData data)
		{
			SetEndlessModeUnlockRemain(data.UnlockEndlessModeGameRemain);
			SetRegionLevelRequirement(data.RegionRequireLevel, data.FishLevel);
		}
	}
}
