/*
 * Wraps UnityEngine.Debug under the name Debug in BranoVex.Util. Code in that namespace, such as
 * LoadingStatus and LoadViewHelper, therefore calls these methods instead of Unity's.
 */
using UnityEngine;

namespace BranoVex.Util {
	/// <summary>
	/// Sends output to the Unity console (UnityEngine.Debug).
	/// </summary>
	public static class Debug {
		private const string TAG_CLICK = "<color=orange>CLICK: ";
		private const string TAG_EVENT = "<color=cyan>EVENT: ";
		private const string TAG_FLAG = "<color=lime>FLAG: ";
		private const string TAG_CLOSE = "</color>";

		/// <summary>
		/// Gates only LogDebug; Log, warnings and errors are written regardless.
		/// </summary>
		public static bool LogDebugEnabled = true;

		public enum Tag {
			NONE,
			EVENT,
			FLAG,
			CLICK
		}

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

		/// <summary>
		/// Returns the closing tag for every tag except NONE, matching TagOpen, which gives an
		/// opening tag only for those same values.
		/// </summary>
		private static string TagClose(Debug.Tag tag) {
			switch (tag)
			{
				case Debug.Tag.NONE:
					return string.Empty;
				default:
					return TAG_CLOSE;
			}
		}

		public static void LogDebug(object message) {
			if(LogDebugEnabled){
				Log(message, Debug.Tag.NONE);
			}
		}

		public static void Log(object message, Debug.Tag tag = Debug.Tag.NONE) {
			UnityEngine.Debug.Log(message);
		}

		public static void LogWarning(object message) {
			UnityEngine.Debug.LogWarning(message);
		}

		public static void LogError(object message) {
			UnityEngine.Debug.LogError(message);
		}

		/// <summary>
		/// string.Format runs here first, so a bad format string throws FormatException from this
		/// method instead of reaching Unity.
		/// </summary>
		public static void LogFormat(string format, params object[] args) {
			UnityEngine.Debug.Log(string.Format(format, args));
		}

		public static void LogWarningFormat(string format, params object[] args) {
			UnityEngine.Debug.LogWarning(string.Format(format, args));
		}

		public static void LogErrorFormat(string format, params object[] args) {
			UnityEngine.Debug.LogError(string.Format(format, args));
		}

		public static bool isDebugBuild {
			get { return UnityEngine.Debug.isDebugBuild; }
		}

	}

}
