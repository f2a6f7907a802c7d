// Stand-in for the Unity engine: UnityEngine.SystemInfo, fixed plain answers.
namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			get { return "0123456789abcdef0123456789abcdef01234567"; }
		}

		public static string deviceModel
		{
			get { return "PC"; }
		}

		public static string deviceName
		{
			get { return "player"; }
		}

		public static string operatingSystem
		{
			get { return "Linux"; }
		}
	}
}
