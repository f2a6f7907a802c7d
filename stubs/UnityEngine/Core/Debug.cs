// Stand-in for the Unity engine: UnityEngine.Debug. Writes to the console and raises Application's log events.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		static readonly object s_Lock = new object();

		// A development player: the game keeps its debug paths (sandbox settings, no analytics sent).
		public static bool isDebugBuild
		{
			// Always true here; in Unity this is false in a player built without the development
			// option.
			get { return true; }
		}

		public static void Log(object message)
		{
			Write(LogType.Log, message, null);
		}

		public static void Log(object message, Object context)
		{
			// The context object is ignored here; Unity uses it to link the console entry to that
			// object.
			Write(LogType.Log, message, null);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write(LogType.Log, Format(format, args), null);
		}

		public static void LogWarning(object message)
		{
			Write(LogType.Warning, message, null);
		}

		public static void LogWarning(object message, Object context)
		{
			Write(LogType.Warning, message, null);
		}

		public static void LogWarningFormat(string format, params object[] args)
		{
			Write(LogType.Warning, Format(format, args), null);
		}

		public static void LogError(object message)
		{
			Write(LogType.Error, message, null);
		}

		public static void LogError(object message, Object context)
		{
			Write(LogType.Error, message, null);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write(LogType.Error, Format(format, args), null);
		}

		public static void LogException(Exception exception)
		{
			LogException(exception, null);
		}

		public static void LogException(Exception exception, Object context)
		{
			Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? "");
		}

		static string Format(string format, object[] args)
		{
			// With no arguments the format string is logged as is, so stray braces never throw;
			// Unity passes it to string.Format regardless.
			if (args == null || args.Length == 0)
				return format;
			return string.Format(format, args);
		}

		static void Write(LogType type, object message, string stackTrace)
		{
			string text = message == null ? "Null" : message.ToString();
			if (stackTrace == null)
				stackTrace = Application.GetStackTraceLogType(type) == StackTraceLogType.None ? "" : Environment.StackTrace;
			lock (s_Lock)
			{
				string prefix = type == LogType.Log ? "" : type + ": ";
				Console.WriteLine(prefix + text);
				if (type == LogType.Exception && stackTrace.Length > 0)
					Console.WriteLine(stackTrace);
			}
			Application.RaiseLog(text, stackTrace, type);
		}
	}
}
