// Stand-in for Google Play Games for Unity (GooglePlayGames, GooglePlayGames.BasicApi). There is no
// Play Games account on this machine: activating it leaves the engine's own social platform (not
// signed in) in place, no server auth code is given, achievements load empty and nothing is
// reported or shown.
using System;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
	public enum CommonStatusCodes
	{
		Success = 0,
		SignInRequired = 4
	}

	public struct PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build()
			{
				return new PlayGamesClientConfiguration();
			}
		}
	}
}

namespace GooglePlayGames
{
	using GooglePlayGames.BasicApi;

	/// <summary>The Play Games local user; only ever seen once signed in, which never happens here.</summary>
	public class PlayGamesLocalUser
	{
		public string Email
		{
			get { return string.Empty; }
		}
	}

	public class PlayGamesPlatform
	{
		private static PlayGamesPlatform instance;

		public static bool DebugLogEnabled { get; set; }

		public static PlayGamesPlatform Instance
		{
			get
			{
				if (instance == null)
					instance = new PlayGamesPlatform();
				return instance;
			}
		}

		public static void InitializeInstance(PlayGamesClientConfiguration configuration)
		{
			instance = new PlayGamesPlatform();
		}

		/// <summary>Would make Play Games the Social.Active platform; without an account the engine's stays.</summary>
		public static void Activate()
		{
		}

		public void GetServerAuthCode(Action<CommonStatusCodes, string> callback)
		{
			callback(CommonStatusCodes.SignInRequired, null);
		}

		public void SignOut()
		{
		}

		public void ShowLeaderboardUI(string leaderboardId)
		{
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			callback(new IAchievement[0]);
		}

		public void IncrementAchievement(string achievementId, int steps, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}
	}
}
