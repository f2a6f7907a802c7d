// Stand-in for the Unity engine: UnityEngine.PlayerPrefs, kept in a JSON file so a restart keeps them.
// The file is UNITY_PLAYERPREFS_PATH if set, else PlayerPrefs.json in the player's temp folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly object s_Lock = new object();
		static Dictionary<string, object> s_Values;
		static bool s_Dirty;

		static PlayerPrefs()
		{
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => Save();
		}

		internal static string FilePath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("UNITY_PLAYERPREFS_PATH");
				return string.IsNullOrEmpty(path) ? Path.Combine(Application.BaseFolder, "PlayerPrefs.json") : path;
			}
		}

		#region Store

		// Reads the file on first use: {"ints":{...},"floats":{...},"strings":{...}}.
		static Dictionary<string, object> Values
		{
			get
			{
				if (s_Values != null)
					return s_Values;
				s_Values = new Dictionary<string, object>();
				string path = FilePath;
				if (!File.Exists(path))
					return s_Values;
				try
				{
					using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(path)))
					{
						JsonElement section;
						if (doc.RootElement.TryGetProperty("ints", out section))
							foreach (JsonProperty p in section.EnumerateObject())
								s_Values[p.Name] = p.Value.GetInt32();
						if (doc.RootElement.TryGetProperty("floats", out section))
							foreach (JsonProperty p in section.EnumerateObject())
								s_Values[p.Name] = p.Value.GetSingle();
						if (doc.RootElement.TryGetProperty("strings", out section))
							foreach (JsonProperty p in section.EnumerateObject())
								s_Values[p.Name] = p.Value.GetString();
					}
				}
				catch (Exception e)
				{
					Console.WriteLine("PlayerPrefs: cannot read " + path + ": " + e.Message);
				}
				return s_Values;
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			// Any thread may call these methods, because each access takes s_Lock. Unity itself
			// allows PlayerPrefs calls only from the main thread.
			lock (s_Lock)
			{
				object value;
				return Values.TryGetValue(key, out value) && value is T ? (T)value : defaultValue;
			}
		}

		static void Set(string key, object value)
		{
			lock (s_Lock)
			{
				Values[key] = value;
				s_Dirty = true;
			}
		}

		#endregion

		#region Values

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static int GetInt(string key)
		{
			return Get(key, 0);
		}

		public static int GetInt(string key, int defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetFloat(string key, float value)
		{
			Set(key, value);
		}

		public static float GetFloat(string key)
		{
			return Get(key, 0f);
		}

		public static float GetFloat(string key, float defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? "");
		}

		public static string GetString(string key)
		{
			return Get(key, "");
		}

		public static string GetString(string key, string defaultValue)
		{
			return Get(key, defaultValue);
		}

		public static bool HasKey(string key)
		{
			lock (s_Lock)
				return Values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			lock (s_Lock)
			{
				if (Values.Remove(key))
					s_Dirty = true;
			}
		}

		public static void DeleteAll()
		{
			lock (s_Lock)
			{
				Values.Clear();
				s_Dirty = true;
			}
		}

		#endregion

		// Writes the file if anything changed.
		public static void Save()
		{
			lock (s_Lock)
			{
				if (!s_Dirty || s_Values == null)
					return;
				Dictionary<string, int> ints = new Dictionary<string, int>();
				Dictionary<string, float> floats = new Dictionary<string, float>();
				Dictionary<string, string> strings = new Dictionary<string, string>();
				foreach (KeyValuePair<string, object> pair in s_Values)
				{
					if (pair.Value is int)
						ints[pair.Key] = (int)pair.Value;
					else if (pair.Value is float)
						floats[pair.Key] = (float)pair.Value;
					else
						strings[pair.Key] = (string)pair.Value;
				}
				string json = JsonSerializer.Serialize(new Dictionary<string, object> { { "ints", ints }, { "floats", floats }, { "strings", strings } },
					new JsonSerializerOptions { WriteIndented = true });
				string path = FilePath;
				string folder = Path.GetDirectoryName(path);
				if (!string.IsNullOrEmpty(folder))
					Directory.CreateDirectory(folder);
				File.WriteAllText(path, json);
				s_Dirty = false;
			}
		}
	}
}
