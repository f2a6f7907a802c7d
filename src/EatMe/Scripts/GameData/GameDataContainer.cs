/*
 * Static store shared by the game services. It holds the single PlayerData instance, the region
 * and world settings assigned elsewhere, a fixed set of camera and scale settings, and session
 * flags. The two lookup helpers scan the regions in array order and return the first region that
 * contains the given fishbowl or fish. They return NO_REGION when the array is null or nothing
 * matches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Calleza.Enums;
using Calleza.Packets;
using EatMe.Character;
using BranoVex.Util;
using UnityEngine;

namespace EatMe.Scripts.GameData {
    public static class GameDataContainer {
		/// <summary>
		/// The reference is readonly, so every service shares this one instance and changes its
		/// fields in place.
		/// </summary>
		public static readonly PlayerData PlayerData = new PlayerData();

		/// <summary>
		/// Null until assigned; both lookup methods check for null before scanning.
		/// </summary>
		public static WorldRegionData[] WorldRegionDatas;
		public static WorldData WorldData;

		public static SettingsData SettingsData = new SettingsData {
			CamConstant1 = 1.0f,
			CamConstant2 = 1.0f,
			CamConstant3 = 0f,

			DefaultCamSize = 20.0f,
			
			SplistCamMult1 = 1.0f,
			SplistCamMult2 = 1.04f,
			SplistCamMult3 = 1.06f,
			SplistCamMult4 = 1.07f,
			SplistCamMult5 = 1.08f,
			SplistCamMult6 = 1.09f,
			SplistCamMult7 = 1.1f,
			SplistCamMult8 = 1.11f,

			ScaleConstant1 = 1.0f,
			ScaleConstant2 = 6.0f,
			ScaleConstant3 = 0.3f,
			ScaleConstant4 = 800.0f,

			maxSplicCount = 4,
			FishTurnSpeed = 500.0f,
		};

		public static bool IsTestUser;

		public static bool AdsEnabled = true;

		public static FishType SelectedFish;

		public static int ContinueCostCoin;

		public static bool CanResume = true;

		public const sbyte NO_REGION = -1;

		/// <summary>
		/// Extension method on short. For each region it collects six fishbowl ids; the first
		/// region listing the id wins.
		/// </summary>
		public static sbyte FindRegionIdOfFishBowl(this short fishbowlId) {
			if (WorldRegionDatas != null) {
				foreach (var region in WorldRegionDatas) {
					List<short> fishbowlIds = new List<short> {
						region.noobFishbowlId,
						region.commonFishbowlId,
						region.uncommonFishbowlId,
						region.rareFishbowlId,
						region.legendaryFishbowlId,
						region.epicFishbowlId
					};

					if (fishbowlIds.Contains(fishbowlId)) {
						return region.regionId;
					}
				}
			}

			return NO_REGION;
		}

		public static sbyte FindRegionIdOfFish(sbyte fishId) {
			if (WorldRegionDatas != null) {
				foreach (var region in WorldRegionDatas) {
					// The first region whose background fish include the id wins.
					var find = region.backgroundFish.FirstOrDefault(fish => fish.id == fishId);

					if (find != null) {
						return region.regionId;
					}
				}
			}

			return NO_REGION;
		}
		
		/// <summary>
		/// SavedDataService fills these from stored tick counts.
		/// </summary>
		public static System.DateTime firstLoginDate;
		public static System.DateTime lastLoginDate;
    }
}
