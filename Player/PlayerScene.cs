using UnityEngine;
using UnityEngine.SceneManagement;

namespace EatMe.Player
{
	/// <summary>
	/// The objects of the two scenes Unity would load, built with the game's own classes: the start scene (tagged UI
	/// parents, cameras, the scene services and, last, the launcher that finds them) and the game scene that GameLoader
	/// loads additively. An object's inspector data comes from Resources/Scenes/&lt;scene&gt;/&lt;name&gt; where the game ships it.
	/// </summary>
	public static class PlayerScene
	{
		public const int GAME_SCENE = 1;

		// The start scene's objects, by the script each holds.
		static readonly string[] MainObjects = {
			"UnityEventDispatcherComponent", "AudioService", "AnnouncmentService", "EatMeLoginService", "EatMeIAPService",
			"PingPongService", "AdjustInitializer", "GameLoader"
		};

		// Under the Canvas: the popups' parent and the loading screen.
		static readonly string[] CanvasObjects = { "PopupManager", "LoadingView" };

		public static void Build()
		{
			SceneManager.RegisterSceneSetup(GAME_SCENE, BuildGameScene, "Game");

			GameObject canvas = Tagged("Canvas", null);
			canvas.AddComponent<Canvas>();
			canvas.AddComponent<UnityEngine.UI.CanvasScaler>();
			Tagged("DefaultInterface", canvas.transform);
			Tagged("Popup", canvas.transform);
			new GameObject("Joystick Anchor").AddComponent<UltimateJoystick>().transform.SetParent(Tagged("Joystick", canvas.transform).transform, false);

			GameObject mainCamera = new GameObject("Main Camera");
			mainCamera.tag = "MainCamera";
			mainCamera.AddComponent<Camera>();
			new GameObject("UI Camera").AddComponent<Camera>().gameObject.AddComponent<ControllerUICamera>();
			new GameObject("Particle Camera").AddComponent<Camera>().gameObject.AddComponent<ControllerParticleCamera>();

			foreach(string name in CanvasObjects)
			{
				Load("Main", name).transform.SetParent(canvas.transform, false);
			}
			foreach(string name in MainObjects)
			{
				Load("Main", name);
			}
			new GameObject("EatMeGameLauncher").AddComponent<EatMeGameLauncher>();
		}

		static void BuildGameScene()
		{
			foreach(GameObject prefab in Resources.LoadAll<GameObject>("Scenes/Game"))
			{
				Object.Instantiate(prefab).name = prefab.name;
			}
		}

		static GameObject Load(string scene, string name)
		{
			GameObject gameObject = Object.Instantiate(Resources.Load<GameObject>("Scenes/" + scene + "/" + name));
			gameObject.name = name;
			return gameObject;
		}

		static GameObject Tagged(string tag, Transform parent)
		{
			var gameObject = new GameObject(tag);
			gameObject.tag = tag;
			if(parent != null)
			{
				gameObject.transform.SetParent(parent, false);
			}
			return gameObject;
		}
	}
}
