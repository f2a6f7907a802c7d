/*
 * Loads the game scene once and builds the camera and environment for the current battle world.
 * LoadGame starts the loading bar and adds scene 1 on the first call; later calls only ask the
 * lobby service to show the lobby. LoadGameWorld compares the configured tournament mode and
 * region with what is already built. If they differ, a coroutine destroys the old objects, unloads
 * unused assets, then loads and creates a new camera and environment from Resources. A flag blocks
 * overlapping world loads.
 */
using EatMe.Config;
using EatMe.Popup;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.UI.Game;
using BranoVex.Util;
using Calleza.Packets;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace EatMe.UI.Loading
{
public class GameLoader : MonoSingleton<GameLoader> 
{
	public bool GameWorldLoaded = false;
	public bool GameLoaded = false;

	private bool loadingGameWorld = false;
	private sbyte gameRegionId = -1;
	private bool isTournamentWorld = false;

	private UnityEngine.Object mainCamera = null;
	private UnityEngine.Object Env = null;

	private const string MAIN_CAMERA_PATH = "Views/Game/Main Camera";
	private const string TOURNAMENT_CAMERA_PATH = "Views/Game/Main Camera Tournament";
	private const string MAIN_ENV_PATH = "Views/Game/Env3.0";
	private const string TOURNAMENT_ENV_PATH = "Views/Game/Env3.0_Tournament";
		
	private const string REGION_CAMERA_PATH_FORMAT = "Views/Game/Main Camera Region{0:00}";
	private const string REGION_ENV_PATH_FORMAT = "Views/Game/EnvRegion{0:00}";

	void Start()
	{
		Initialize ();
	}
	public void Initialize()
	{
		LoadGame ();
	}

	public void LoadGameWorld()
	{
		var tournamentMode = MonoSingleton<ConfigService>.Instance.GetConfigBool (ConfigNames.BATTLE_TOURAMENT_MODE);
		// Tournament mode ignores the region setting and uses -1, which selects the tournament
		// paths.
		var regionId = tournamentMode ? -1 : MonoSingleton<ConfigService>.Instance.GetConfigInt (ConfigNames.BATTLE_REGION_ID);

		// A reload happens when no load is running and any of these holds: no world is loaded yet,
		// the mode changed, or the region changed. Repeated calls with unchanged config only log.
		if (!loadingGameWorld && (!GameWorldLoaded || isTournamentWorld != tournamentMode || regionId != gameRegionId)) {
			isTournamentWorld = tournamentMode;
			GameWorldLoaded = false;
			loadingGameWorld = true;

			gameRegionId = (sbyte)regionId;

			StartCoroutine (LoadGameWorldTask ());
		} else {
			BranoVex.Util.Debug.LogFormat("Don't need to LoadGameWorld : loading:{0} | loaded:{1} | lastIsTournament:{2} | isTournament:{3}", loadingGameWorld, GameWorldLoaded, isTournamentWorld, tournamentMode);
		}
	}

	IEnumerator LoadGameWorldTask()
	{
		if (mainCamera != null) {
			DestroyImmediate (mainCamera);
			mainCamera = null;
		}
		if (Env != null) {
			DestroyImmediate (Env);
			Env = null;
		}

		// Waiting one frame after DestroyImmediate lets UnloadUnusedAssets see that the old
		// objects are gone.
		yield return null;

		Resources.UnloadUnusedAssets ();
		// For a non-tournament world, a negative region uses the main path and region 3 gives
		// "Views/Game/Main Camera Region03". The environment path is chosen the same way.
		ResourceRequest rr = Resources.LoadAsync (isTournamentWorld ? TOURNAMENT_CAMERA_PATH : (gameRegionId < 0 ? MAIN_CAMERA_PATH : string.Format (REGION_CAMERA_PATH_FORMAT, gameRegionId)));

		yield return rr;

		mainCamera = Instantiate (rr.asset);

		// init parallax.
		ProCamera2DParallaxScaler[] arr = (mainCamera as GameObject).GetComponentsInChildren <ProCamera2DParallaxScaler>();
		// Each parallax scaler under the new camera gets the current world data before the
		// environment is created.
		Array.ForEach (arr, (scaler) => scaler.OnReceivedWorldData (GameDataContainer.WorldData));

		// Load Env
		rr = Resources.LoadAsync (isTournamentWorld ? TOURNAMENT_ENV_PATH : (gameRegionId < 0 ? MAIN_ENV_PATH : string.Format(REGION_ENV_PATH_FORMAT, gameRegionId)));

		yield return rr;

		Env = Instantiate (rr.asset);

		GameWorldLoaded = true;
		loadingGameWorld = false;
	}

	public void LoadGame()
	{
		if (!GameLoaded) {
			GameLoaded = true;
			Singleton<LoadingController>.Instance.StartLoading();
			StartCoroutine (LoadGameTask ());
		} else {
			Singleton<LobbyService>.Instance.OnRequestShowLobby ();
		} 
	}

	public void OnSwitchedWindowTab(string boolean)
	{
		// The string "true" sets focus on. Any other value, including "True", sets it off.
		BranoVex.Network.Server.INSTANCE.GetMasterServerConnection ().FocusOnWindowTab (boolean == "true" ? true : false);

	}

	IEnumerator LoadGameTask()
	{
		// With activation held off, Unity stops progress at 0.9. The first loop waits for that
		// point, then activation is allowed and the second loop waits until the load is done.
		AsyncOperation op = SceneManager.LoadSceneAsync (1, LoadSceneMode.Additive);
		op.allowSceneActivation = false;

		while (op.progress < 0.9f)
		{
			yield return 0;
		}

		op.allowSceneActivation = true;

		while (!op.isDone)
		{
			yield return 0;
		}

		yield return new WaitForEndOfFrame();

		// The game controller starts inactive after the scene loads, one end of frame after
		// activation.
		Singleton<GameController>.Instance.SetActive (false);
	}
}
}
