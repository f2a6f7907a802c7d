// Stand-in for the Unity engine: UnityEngine.Application, with the fixed answers of a desktop (Linux) player.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);

		static readonly Dictionary<LogType, StackTraceLogType> s_StackTraceLogTypes = new Dictionary<LogType, StackTraceLogType>();

		public static event LogCallback logMessageReceived;
		public static event LogCallback logMessageReceivedThreaded;

		#region Platform

		public static RuntimePlatform platform
		{
			// Always LinuxPlayer in this stub, whatever machine runs it; Unity reports the
			// platform actually running.
			get { return RuntimePlatform.LinuxPlayer; }
		}

		public static bool isEditor
		{
			// Always false in this stub; Unity gives true when the code runs inside the Editor.
			get { return false; }
		}

		public static bool isPlaying
		{
			get { return true; }
		}

		public static bool isMobilePlatform
		{
			get { return false; }
		}

		public static string version
		{
			// A fixed string in this stub; Unity returns the version set in the project's player
			// settings.
			get { return "1.0"; }
		}

		public static string productName
		{
			get { return "Game"; }
		}

		public static SystemLanguage systemLanguage
		{
			get { return SystemLanguage.English; }
		}

		public static NetworkReachability internetReachability
		{
			// Fixed in this stub, with no check of the network; Unity reports the device's actual
			// connection.
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static bool runInBackground { get; set; } = true;

		#endregion

		#region Paths

		// A folder under the temp folder (UNITY_DATA_PATH overrides it); created on first use.
		internal static string BaseFolder
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
				if (string.IsNullOrEmpty(path))
					path = Path.Combine(Path.GetTempPath(), "unity-player");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string persistentDataPath
		{
			get
			{
				string path = Path.Combine(BaseFolder, "persistent");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static string streamingAssetsPath
		{
			get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); }
		}

		// Only a WebGL player has one.
		public static string absoluteURL
		{
			get { return ""; }
		}

		#endregion

		#region Actions

		// Nothing is opened on this machine; the request is logged.
		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void Quit()
		{
			PlayerLoop.RequestQuit();
		}

		#endregion

		#region Logging

		[Obsolete("Use SetStackTraceLogType/GetStackTraceLogType instead")]
		public static StackTraceLogType stackTraceLogType
		{
			get { return GetStackTraceLogType(LogType.Log); }
			set
			{
				foreach (LogType type in Enum.GetValues(typeof(LogType)))
					SetStackTraceLogType(type, value);
			}
		}

		public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType)
		{
			lock (s_StackTraceLogTypes)
				s_StackTraceLogTypes[logType] = stackTraceType;
		}

		public static StackTraceLogType GetStackTraceLogType(LogType logType)
		{
			lock (s_StackTraceLogTypes)
			{
				StackTraceLogType type;
				return s_StackTraceLogTypes.TryGetValue(logType, out type) ? type : StackTraceLogType.None;
			}
		}

		internal static void RaiseLog(string condition, string stackTrace, LogType type)
		{
			try
			{
				LogCallback threaded = logMessageReceivedThreaded;
				if (threaded != null)
					threaded(condition, stackTrace, type);
				LogCallback handler = logMessageReceived;
				if (handler != null)
					handler(condition, stackTrace, type);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception in a log handler: " + e);
			}
		}

		internal static void ClearListeners()
		{
			logMessageReceived = null;
			logMessageReceivedThreaded = null;
		}

		#endregion
	}
}
