/*
 * Composes the popup from a back button and four child views: it fans region data out to each
 * child and relays child events upward, under its own event names, to the controller. Each relay
 * fires only when something is subscribed.
 */
using EatMe.Tutorial;
using EatMe.Util;
using Calleza.Enums;
using System;
using UnityEngine.UI;

namespace EatMe.GameMode
{
	public class ModeSelectionPopupView : BasicView
	{
		public event Action OnBackButtonClickedEvent;

		public event Action<LobbyTutorialAction> OnRequestGameModeTooltip;
		
		public event Action<GameType> OnRequestSelecteGameModeEvent;

		public event Action OnRequestChangeFishEvent;

		/// <summary>
		/// Carries the region index chosen in the region selector.
		/// </summary>
		public event Action<sbyte> OnRequestUpdateRegionEvent;

		public Button backButton;
		public ModeRegionInfoView regionInfoView;
		public ModeFishIconView fishIconView;
		public ModeSelectionPanelView selectionPanelView;
		public ModeRegionSelectionView regionSelectionView;

		void Awake()
		{
			backButton.onClick.AddListener(OnBackButtonClicked);
			selectionPanelView.OnRequestChangeFishEvent += OnRequestChangeFish;
			selectionPanelView.OnRequestGameModeInfoEvent += OnRequestGameModeInfo;
			selectionPanelView.OnRequestSelectGameModeEvent += OnRequestSelecteGameMode;
			regionSelectionView.OnRegionChangedEvent += OnRequestUpdateRegion;
		}

		/// <summary>
		/// selectedRegion indexes datas directly, so it must lie within the array; three views get
		/// that one entry while the region selector gets the whole array to mark the selection.
		/// </summary>
		public void UpdateData(GameModePopupData[] datas, sbyte selectedRegion)
		{
			fishIconView.UpdateData(datas[selectedRegion]);
			selectionPanelView.UpdateData(datas[selectedRegion]);
			regionInfoView.UpdateData(datas[selectedRegion]);
			regionSelectionView.UpdateData(datas, selectedRegion);
		}

		private void OnRequestChangeFish()
		{
			if (OnRequestChangeFishEvent != null)
			{
				OnRequestChangeFishEvent();
			}
		}

		private void OnBackButtonClicked()
		{
			if (OnBackButtonClickedEvent != null)
			{
				OnBackButtonClickedEvent();
			}
		}

		private void OnRequestGameModeInfo(LobbyTutorialAction action)
		{
			if (OnRequestGameModeTooltip != null)
			{
				OnRequestGameModeTooltip(action);
			}
		}

		private void OnRequestSelecteGameMode(GameType type)
		{
			if (OnRequestSelecteGameModeEvent != null)
			{
				OnRequestSelecteGameModeEvent(type);
			}
		}

		private void OnRequestUpdateRegion(sbyte region)
		{
			if (OnRequestUpdateRegionEvent != null)
			{
				OnRequestUpdateRegionEvent(region);
			}
		}
	}
}
