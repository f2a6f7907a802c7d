/*
 * Owns the mode-selection popup's state: one GameModePopupData per world region, built once in
 * Awake, plus the last seen fish id and the selected region index. Show recomputes the starting
 * region only when the selected fish changed, records a newly reached region for a social share
 * prompt, then pushes all models to the view through OnRequestUpdateRegion. View events route back
 * here to change region, open the fish page, show a tooltip or start a game in the selected
 * region.
 */
using EatMe.FishCollection;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Social;
using EatMe.Tutorial;
using EatMe.UI.Lobby_2_0;
using BranoVex.Util;
using Calleza.Enums;
using System;
using UnityEngine;

namespace EatMe.GameMode
{
	public class ModeSelectionPopupController : PopupViewController<ModeSelectionPopupController, ModeSelectionPopupView>
	{
		private const string LatestRegionIdKey = "SocialShare_LatestRegionId";
		private const int DefaultLatestRegionId = 0;

		private GameModePopupData[] models;
		/// <summary>
		/// Starts at -1 so that on the first Show any fish id other than -1 counts as a change.
		/// </summary>
		private sbyte selectedFishId = -1;
		private sbyte selectedRegion;

		protected override void Awake()
		{
			base.Awake();
			View.OnRequestChangeFishEvent += OnRequestChangeFish;
			View.OnBackButtonClickedEvent += OnBackButtonClicked;
			View.OnRequestGameModeTooltip += OnInformationRequested;
			View.OnRequestSelecteGameModeEvent += OnModeSelected;
			View.OnRequestUpdateRegionEvent += OnRequestUpdateRegion;
			models = new GameModePopupData[GameDataContainer.WorldRegionDatas.Length];
			for (var i = 0; i < models.Length; i++)
			{
				models[i] = new GameModePopupData(GameDataContainer.WorldRegionDatas[i]);
			}
		}

		public override void Show()
		{
			base.Show();
			if (selectedFishId != Singleton<FishCollectionService>.Instance.SelectedFishSet.FishId)
			{
				selectedFishId = Singleton<FishCollectionService>.Instance.SelectedFishSet.FishId;
				selectedRegion = GetLatestRegion(Singleton<FishCollectionService>.Instance.SelectedFishSet.Level);
				var latestRegionId = (int) selectedRegion;
				UnityEngine.Debug.LogFormat("Latest Region ID: {0} | Saved Latest Region ID: {1}", latestRegionId, PlayerPrefs.GetInt(LatestRegionIdKey, DefaultLatestRegionId));
				// Shares only when the region index beats the stored highest one: stored 1 and new
				// 2 saves 2 and prompts, while a later return to region 1 does nothing.
				if (latestRegionId > PlayerPrefs.GetInt(LatestRegionIdKey, DefaultLatestRegionId))
				{
					PlayerPrefs.SetInt(LatestRegionIdKey, latestRegionId);
					Singleton<SocialShareService>.Instance.Insert(SocialShareSubject.RegionUnlocked, new[] { (sbyte) latestRegionId });
					Singleton<SocialShareService>.Instance.Prompt(false);
				}
			}
			OnRequestUpdateRegion(selectedRegion);
		}

		/// <summary>
		/// Walks from the last region down and returns the highest index whose required level the
		/// fish meets; with requirements 0, 5, 10 and level 7 it returns 1, and with none met it
		/// falls back to 0.
		/// </summary>
		private sbyte GetLatestRegion(int level)
		{
			for (var i = models.Length - 1; i >= 0; i--)
			{
				if (level >= models[i].RegionRequireLevel)
				{
					return (sbyte) i;
				}
			}
			return 0;
		}
		private void OnBackButtonClicked()
		{
			Hide();
		}

		private void OnRequestChangeFish()
		{
			Hide();
			Singleton<LobbyController>.Instance.ChangePageFromOutside(PageType.FISHES);
		}

		private void OnRequestUpdateRegion(sbyte region)
		{
			selectedRegion = region;
			// Every model's selected flag is refreshed before the view reads them, so all child
			// views agree on one region.
			Array.ForEach(models, model => model.UpdateSelected(region));
			View.UpdateData(models, selectedRegion);
		}

		private void OnInformationRequested(LobbyTutorialAction action)
		{
			Singleton<TooltipService>.Instance.ShowTooltip(action, null);
		}
		
		private void OnModeSelected(GameType type)
		{
			UnityEngine.Debug.LogFormat("Join Game: {0}", type);
			switch (type)
			{
				case GameType.DEATH_MATCH:
					Singleton<GameService>.Instance.GameType = GameType.DEATH_MATCH;
					Singleton<LobbyController>.Instance.RequestPlayGame(false, false, selectedRegion, null, 0);
					break;
				case GameType.PRACTICE:
					Singleton<GameService>.Instance.GameType = GameType.PRACTICE;
					Singleton<LobbyController>.Instance.RequestPlayGame(false, false, selectedRegion, null, 0);
					break;
			}
			Hide();
		}
	}
}
