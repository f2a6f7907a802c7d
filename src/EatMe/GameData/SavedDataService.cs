/*
 * Keeps the selected fish and the login timestamps in PlayerPrefs. On initialization it subscribes
 * to the launcher's pause event and loads the saved values into GameDataContainer. On each pause
 * it writes the selection and the current time back.
 */
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Util;
using BranoVex.Util;
using EatMe.Character;
using System;
using UnityEngine;

namespace EatMe.GameData {
	public class SavedDataService : Singleton<SavedDataService> {
		protected override void OnInitialized() {
			base.OnInitialized();
			MonoSingleton<EatMeGameLauncher>.Instance.OnApplicationPausedEvent += OnApplicationPause;
			// Start is called directly here, so loading happens as part of initialization.
			Start();
		}

		// Use this for initialization
		void Start() {
			LoadSavedData();
		}

		void OnApplicationPause(bool paused) {
			if (paused) {
				SaveGameData();
			}
		}

		void SaveGameData() {
			PlayerPrefs.SetInt(SavedDataNames.SELECTED_FISH.ToString(), (int) GameDataContainer.SelectedFish);
			// The login time is stored as a string of UTC tick counts and is refreshed on every
			// pause.
			PlayerPrefs.SetString(SavedDataNames.LAST_LOGIN.ToString(), DateTime.UtcNow.Ticks.ToString());
			PlayerPrefs.Save();
		}

		void LoadSavedData() {
			// On the first run both timestamps are created, so the parsing below always finds a
			// value.
			if(!PlayerPrefs.HasKey(SavedDataNames.FIRST_LOGIN.ToString())) {
				PlayerPrefs.SetString(SavedDataNames.FIRST_LOGIN.ToString(), DateTime.UtcNow.Ticks.ToString());
				PlayerPrefs.SetString(SavedDataNames.LAST_LOGIN.ToString(), DateTime.UtcNow.Ticks.ToString());
			}

			GameDataContainer.SelectedFish = (FishType)PlayerPrefs.GetInt(SavedDataNames.SELECTED_FISH.ToString(), 0);

			// long.Parse throws if the stored string is not numeric.
			long firstLoginTick = long.Parse(PlayerPrefs.GetString(SavedDataNames.FIRST_LOGIN.ToString()));
			long lastLoginTick = long.Parse(PlayerPrefs.GetString(SavedDataNames.LAST_LOGIN.ToString()));
			// DateTime built from raw ticks has Kind Unspecified, even though the ticks came from
			// UtcNow.
			GameDataContainer.firstLoginDate = new DateTime(firstLoginTick);
			GameDataContainer.lastLoginDate = new DateTime(lastLoginTick);
		}
	}

}
