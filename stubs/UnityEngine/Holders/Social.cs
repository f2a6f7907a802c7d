// Stand-in for the Unity engine: UnityEngine.Social and UnityEngine.SocialPlatforms. On this
// platform no social service is signed in: the local user is not authenticated, sign-in
// reports failure, nothing is reported anywhere and no UI is shown. A plug-in may set
// Social.Active to its own platform.
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace UnityEngine.SocialPlatforms
{
	public interface IUserProfile
	{
		string id { get; }

		string userName { get; }

		/// <summary>The user's picture, or null while it is not loaded.</summary>
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		bool authenticated { get; }

		IUserProfile[] friends { get; }

		void Authenticate(Action<bool> callback);

		void LoadFriends(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; set; }

		double percentCompleted { get; set; }

		bool completed { get; }

		bool hidden { get; }
	}

	/// <summary>The calls UnityEngine.Social passes on to the active platform.</summary>
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }

		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);

		void ReportProgress(string achievementID, double progress, Action<bool> callback);

		void LoadAchievements(Action<IAchievement[]> callback);

		void ReportScore(long score, string board, Action<bool> callback);

		void ShowAchievementsUI();

		void ShowLeaderboardUI();
	}

	/// <summary>The platform used when no plug-in has set one: nobody is ever signed in.</summary>
	public class Local : ISocialPlatform
	{
		private readonly LocalUser user = new LocalUser();

		public ILocalUser localUser
		{
			get { return user; }
		}

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			if (callback != null)
				callback(new IUserProfile[0]);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (callback != null)
				callback(new IAchievement[0]);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	public class UserProfile : IUserProfile
	{
		public string id { get; protected set; } = "";

		public string userName { get; protected set; } = "";

		public Texture2D image { get; protected set; }
	}

	/// <summary>A local user who is not signed in; signing in fails.</summary>
	public class LocalUser : UserProfile, ILocalUser
	{
		public bool authenticated
		{
			get { return false; }
		}

		public IUserProfile[] friends
		{
			get { return new IUserProfile[0]; }
		}

		public void Authenticate(Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}

		public void LoadFriends(Action<bool> callback)
		{
			if (callback != null)
				callback(false);
		}
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private static ISocialPlatform active;

		/// <summary>The platform the calls below go to.</summary>
		public static ISocialPlatform Active
		{
			get
			{
				if (active == null)
					active = new Local();
				return active;
			}
			set { active = value; }
		}

		public static ILocalUser localUser
		{
			get { return Active.localUser; }
		}

		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback)
		{
			Active.LoadUsers(userIDs, callback);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Active.ReportProgress(achievementID, progress, callback);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			Active.LoadAchievements(callback);
		}

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Active.ReportScore(score, board, callback);
		}

		public static void ShowAchievementsUI()
		{
			Active.ShowAchievementsUI();
		}

		public static void ShowLeaderboardUI()
		{
			Active.ShowLeaderboardUI();
		}
	}
}
