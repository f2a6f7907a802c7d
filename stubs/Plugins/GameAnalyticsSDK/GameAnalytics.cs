// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK, GameAnalyticsSDK.Setup): the events and
// settings the game uses. Events go nowhere.
using System.Collections.Generic;
using GameAnalyticsSDK.Setup;

namespace GameAnalyticsSDK.Setup
{
	/// <summary>The SDK's settings asset; the game rewrites its build names at start.</summary>
	public class Settings
	{
		public List<string> Build = new List<string> { string.Empty };
	}
}

namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Source,
		Sink
	}

	public enum GAProgressionStatus
	{
		Start,
		Complete,
		Fail
	}

	public class GameAnalytics
	{
		/// <summary>
		/// Unlike the real SDK, which loads its settings asset from Resources, this stub holds one
		/// fresh in-memory Settings for the process, so build names written to it reach no SDK
		/// configuration.
		/// </summary>
		private static readonly Settings settings = new Settings();

		public static Settings SettingsGA
		{
			get { return settings; }
		}

		public static void NewDesignEvent(string eventName)
		{
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
		}

		public static void NewResourceEvent(GAResourceFlowType flowType, string currency, float amount, string itemType, string itemId)
		{
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03)
		{
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, int score)
		{
		}

		public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
		{
		}

		public static void SetCustomDimension01(string customDimension)
		{
		}

		public static void SetCustomDimension02(string customDimension)
		{
		}
	}
}
