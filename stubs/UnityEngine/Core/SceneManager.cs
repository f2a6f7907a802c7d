// Stand-in for the Unity engine: UnityEngine.SceneManagement. No scene file exists: loading a scene runs the set-up
// action the host registered for its build index or name (RegisterSceneSetup), which builds the scene's objects.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode
	{
		Single,
		Additive
	}

	// Which scene a load asks for.
	internal struct Scene
	{
		internal int m_BuildIndex;
		internal string m_Name;
	}

	public static class SceneManager
	{
		class PendingLoad
		{
			internal AsyncOperation m_Operation;
			internal Scene m_Scene;
			internal LoadSceneMode m_Mode;
			internal int m_Frame;
		}

		static readonly Dictionary<int, Action> s_SetupsByIndex = new Dictionary<int, Action>();
		static readonly Dictionary<string, Action> s_SetupsByName = new Dictionary<string, Action>();
		static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
		static readonly List<PendingLoad> s_Pending = new List<PendingLoad>();

		#region Host

		// The host says what loading a scene builds (by build index, with an optional name).
		public static void RegisterSceneSetup(int buildIndex, Action setup, string name = null)
		{
			s_SetupsByIndex[buildIndex] = setup;
			if (name != null)
			{
				s_Names[buildIndex] = name;
				s_SetupsByName[name] = setup;
			}
		}

		public static void RegisterSceneSetup(string name, Action setup)
		{
			s_SetupsByName[name] = setup;
		}

		internal static void Clear()
		{
			s_SetupsByIndex.Clear();
			s_SetupsByName.Clear();
			s_Names.Clear();
			s_Pending.Clear();
		}

		#endregion

		#region Loading

		public static void LoadScene(int sceneBuildIndex)
		{
			LoadScene(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode)
		{
			// Here the scene's set-up has run by the time this call returns, whereas Unity
			// finishes a LoadScene in the next frame.
			Load(SceneFor(sceneBuildIndex), mode);
		}

		public static void LoadScene(string sceneName)
		{
			LoadScene(sceneName, LoadSceneMode.Single);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode)
		{
			Load(SceneFor(sceneName), mode);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
		{
			return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
		{
			return LoadAsync(SceneFor(sceneBuildIndex), mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			return LoadSceneAsync(sceneName, LoadSceneMode.Single);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			return LoadAsync(SceneFor(sceneName), mode);
		}

		static Scene SceneFor(int buildIndex)
		{
			string name;
			if (!s_Names.TryGetValue(buildIndex, out name))
				name = "Scene" + buildIndex;
			return new Scene { m_BuildIndex = buildIndex, m_Name = name };
		}

		static Scene SceneFor(string name)
		{
			int index = -1;
			foreach (KeyValuePair<int, string> pair in s_Names)
			{
				if (pair.Value == name)
					index = pair.Key;
			}
			return new Scene { m_BuildIndex = index, m_Name = name };
		}

		static AsyncOperation LoadAsync(Scene scene, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			s_Pending.Add(new PendingLoad { m_Operation = op, m_Scene = scene, m_Mode = mode, m_Frame = Time.frameCount + 1 });
			return op;
		}

		// Each frame: a load reaches 0.9 the frame after it was asked for and completes once activation is allowed.
		internal static void Progress()
		{
			foreach (PendingLoad load in s_Pending.ToArray())
			{
				if (Time.frameCount < load.m_Frame)
					continue;
				load.m_Operation.m_Progress = 0.9f;
				if (!load.m_Operation.allowSceneActivation)
					continue;
				s_Pending.Remove(load);
				Load(load.m_Scene, load.m_Mode);
				load.m_Operation.Complete();
			}
		}

		static void Load(Scene scene, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				// In Single mode the current scene is unloaded before any set-up is looked up, so
				// an unregistered scene leaves an empty scene and a warning; Unity instead logs an
				// error and keeps the current scene.
				SceneGraph.UnloadScene();
			}
			Action setup;
			if (!s_SetupsByIndex.TryGetValue(scene.m_BuildIndex, out setup) && !s_SetupsByName.TryGetValue(scene.m_Name ?? "", out setup))
				Debug.LogWarning("Scene '" + scene.m_Name + "' (" + scene.m_BuildIndex + ") has no set-up registered; it is empty.");
			else
			{
				try
				{
					setup();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		#endregion
	}
}
