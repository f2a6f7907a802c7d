// Stand-in for the Unity engine: UnityEngine.Screen, a fixed window size.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width
		{
			get { return 1280; }
		}

		public static int height
		{
			get { return 720; }
		}

		public static float dpi
		{
			get { return 96f; }
		}

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
}
