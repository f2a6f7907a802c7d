/*
 * Wraps one region's data for the game mode popup. The constructor copies the region id and
 * required level, builds the localization key and loads the background texture from Resources. The
 * fish and games-played properties read from the services on every access, so they always reflect
 * the current selection.
 */
using EatMe.Scripts.GameData;
using Calleza.Packets;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.GameMode {
	public class GameModePopupData {
		public const int SURVIVAL_UNLOCK_GAME_PLAYED = 25;
		public const string REGION_NAME_KEY_FORMAT = "REGION_NAME_{0}";
		private const string REGION_PREVIEW_TEXTURE_PATH = "Region/region_{0}";

		public readonly sbyte RegionId;
		public readonly sbyte RegionRequireLevel;
		public readonly string RegionNameKey;
		public readonly Texture2D RegionBackground;

		public GameModePopupData(WorldRegionData regionData) {
			RegionId = regionData.regionId;
			RegionRequireLevel = regionData.reqLevel;
			RegionNameKey = string.Format(REGION_NAME_KEY_FORMAT, regionData.regionId);
			// Resources.Load returns null when no texture exists at the formatted path.
			RegionBackground = Resources.Load<Texture2D>(string.Format(REGION_PREVIEW_TEXTURE_PATH, regionData.regionId));
		}

		public bool IsSelected { get; private set; }

		public sbyte FishId {
			get { return Singleton<EatMe.FishCollection.FishCollectionService>.Instance.SelectedFishSet.FishId; }
		}

		public sbyte SkinId {
			get { return Singleton<EatMe.FishCollection.FishCollectionService>.Instance.SelectedFishSet.ActiveSkinId; }
		}

		public sbyte FishLevel {
			get { return Singleton<EatMe.FishCollection.FishCollectionService>.Instance.SelectedFishSet.Level; }
		}

		public int GamePlayed {
			get { return GameDataContainer.PlayerData.PlayerStats.gamesPlayed; }
		}

		/// <summary>
		/// Becomes zero or negative once enough games are played; for example, 30 games played
		/// gives -5.
		/// </summary>
		public int UnlockEndlessModeGameRemain {
			get { return SURVIVAL_UNLOCK_GAME_PLAYED - GamePlayed; }
		}

		/// <summary>
		/// For example, a fish at level 3 with a region requirement of 5 leaves the region locked.
		/// </summary>
		public bool IsUnlockedRegion {
			get { return FishLevel >= RegionRequireLevel; }
		}

		/// <summary>
		/// Each popup entry compares the current region to its own id, so at most the entry with
		/// the matching id is marked selected.
		/// </summary>
		public void UpdateSelected(sbyte currentRegion) {
			IsSelected = currentRegion == RegionId;
		}
	}
}
