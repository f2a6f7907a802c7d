// Stand-in for the Unity engine: UnityEngine.Time. PlayerLoop advances it by a fixed step each frame.
namespace UnityEngine
{
	public static class Time
	{
		internal static float s_DeltaTime;
		internal static bool s_InFixedUpdate;

		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float realtimeSinceStartup { get; internal set; }
		public static float fixedTime { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float fixedDeltaTime { get; set; } = 0.02f;

		// Inside FixedUpdate it is the fixed step, as in the engine.
		public static float deltaTime
		{
			get { return s_InFixedUpdate ? fixedDeltaTime : s_DeltaTime; }
		}

		internal static void Reset()
		{
			s_DeltaTime = 0f;
			s_InFixedUpdate = false;
			time = 0f;
			unscaledTime = 0f;
			unscaledDeltaTime = 0f;
			realtimeSinceStartup = 0f;
			fixedTime = 0f;
			frameCount = 0;
			timeScale = 1f;
			fixedDeltaTime = 0.02f;
		}
	}
}
