using EatMe.Scripts.Config;
using EatMe.Scripts.Model;
using UnityEngine;

namespace Toolbox.Util {
	/// <summary>
	/// Sends output to the Unity console in a Unity app, otherwise to standard output with a
	/// "Warning: " or "Error: " prefix.
	/// </summary>
	public static class Debug {
		private const string TAG_CLICK = "<color=orange>CLICK: ";
		private const string TAG_EVENT = "<color=cyan>EVENT: ";
		private const string TAG_FLAG = "<color=lime>FLAG: ";
		private const string TAG_CLOSE = "</color>";

		public static bool LogDebugEnabled = true;

		public enum Tag {
			NONE,
			EVENT,
			FLAG,
			CLICK
		}

		/// <summary>
		/// Rich-text color tags; TagClose returns "&lt;/color&gt;" for every tag except NONE, so
		/// each opening tag has a match.
		/// </summary>
		private static string TagOpen(Debug.Tag tag)
		{
			switch (tag)
			{
				case Debug.Tag.EVENT:
					return TAG_EVENT;
				case Debug.Tag.FLAG:
					return TAG_FLAG;
				case Debug.Tag.CLICK:
					return TAG_CLICK;
				default:
					return string.Empty;
			}
		}

		private static string TagClose(Debug.Tag tag) {
			switch (tag)
			{
				case Debug.Tag.NONE:
					return string.Empty;
				default:
					return TAG_CLOSE;
			}
		}

		/// <summary>
		/// Dropped entirely when LogDebugEnabled is false; it starts true.
		/// </summary>
		public static void LogDebug(object message) {
			if(LogDebugEnabled){
				Log(message, Debug.Tag.NONE);
			}
		}

		public static void Log(object message, Debug.Tag tag = Debug.Tag.NONE) {
			if (PlatformHelper.UnityApp)
			{
				UnityEngine.Debug.Log(message);		
			}
			else
			{
				System.Console.Out.WriteLine(message);
			}
		}

		public static void LogWarning(object message) {
			if (PlatformHelper.UnityApp)
			{
				UnityEngine.Debug.LogWarning(message);		
			}
			else
			{
				System.Console.Out.WriteLine("Warning: " + message);
			}
		}

		public static void LogError(object message) {
			if (PlatformHelper.UnityApp)
			{
				UnityEngine.Debug.LogError(message);		
			}
			else
			{
				System.Console.Out.WriteLine("Error: " + message);
			}
		}

	}

}
