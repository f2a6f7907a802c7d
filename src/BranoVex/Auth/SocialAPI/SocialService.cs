/*
 * Abstract Unity component for platform social sign-in. Subclasses supply authentication, tokens,
 * leaderboards and achievement reporting. The base class merges the Unity Social API friend list
 * into a cached list and passes loaded achievements on to the achievement service. Friend loading
 * runs only when Authenticated is true. It updates or adds one FriendData per social id, then
 * queues OnFriendDataRecieved on the task manager singleton, passing the same cached list
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EatMe.Achievement;
using EatMe.FriendList;
using EatMe.Config;
using EatMe.Scripts.Util;
using BranoVex.Config;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using Debug = BranoVex.Util.Debug;
using Object = System.Object;

namespace BranoVex.Auth.SocialAPI
{
	public abstract class SocialService : MonoBehaviour, ISocialService
	{
		protected class NotAuthenticatedException : Exception
		{
			public NotAuthenticatedException()
				: base()
			{
			}
		}

		protected class AlreadyAuthenticatedException : Exception
		{
			public AlreadyAuthenticatedException()
				: base()
			{
			}
		}

		public abstract bool Authenticated { get; }

		public abstract string DefaultPlayerName { get; }
		public abstract string UserId { get; }

		/// <summary>
		/// Kept across loads and matched by SocialNetworkId, so repeat loads refresh existing
		/// entries instead of duplicating them. Friends missing from a later load stay in the list.
		/// </summary>
		private List<FriendData> myFriendsList = new List<FriendData>();
		private List<IAchievement> iAchievementList = new List<IAchievement>();

		/// <summary>
		/// Handlers receive the cached list object itself, which later loads keep changing.
		/// </summary>
		public event Action<List<FriendData>> OnFriendDataRecieved;

		public abstract void AttemptToLogin(Action<bool> loginResultCallback);
		public abstract void SocialLogout();
		public abstract void GetServerAuthToken(Action<string> callback);
		public abstract void Initialize();

		public abstract void UpdateLeaderboardScore(string leaderboardId, long score);
		public abstract void ShowLeaderboard(string leaderboardId);

		public abstract void GetCompletedAchievementCount(Action<int> callback);
		public abstract void ReportProgress(AchievementData aData, double progress, Action<bool> callback);
		public abstract void ShowAchievementsUI();

		protected SocialService()
		{
		}

		/// <summary>
		/// Defaults to Authenticated unless a subclass overrides it.
		/// </summary>
		public virtual bool IsLoggedIn
		{
			get { return Authenticated; }
		}

		/// <summary>
		/// Returns an empty string unless a subclass overrides it.
		/// </summary>
		public virtual string DefaultPlayerEmail
		{
			get { return string.Empty; }
		}


		public void GetFriendDataList()
		{
			if (!Authenticated)
				return;

			LoadSocialFriends();
		}

		private void LoadSocialFriends()
		{
			Social.localUser.LoadFriends(status =>
			{
				Debug.Log("#PWF Social :: LoadSocialFriends(): " + status);
				if (status)
				{
					Debug.Log("#PWF Social :: LoadSocialFriends(): Social.localUser.friends count :: " + Social.localUser.friends.Length);
					foreach (IUserProfile friend in Social.localUser.friends)
					{
						// Looks up an existing entry by social id, so a second load of the same
						// friend updates that entry rather than adding another one.
						FriendData friendData = myFriendsList.FirstOrDefault(f => f.SocialNetworkId == friend.id);
						if (null == friendData)
						{
							friendData = new FriendData();
							myFriendsList.Add(friendData);
						}

						friendData.UpdateSocialFriendData(friend);
						Debug.Log("#PWF My Friend: " + friend.userName + " id: " + friend.id);
					}

					// The event is raised from a task queued on the UnityTaskManager singleton,
					// not inside this callback. It carries the whole cached list, not just the
					// friends from this load.
					EatMe.Scripts.Util.MonoSingleton<UnityTaskManager>.Instance.AddTask(() => { OnFriendDataRecieved(myFriendsList); });
				}
			});
		}

		public void GetAchievementData()
		{
			// Unlike GetFriendDataList, this does not check Authenticated first. An empty result
			// forwards nothing, so the achievement service is never called with an empty list.
			Social.LoadAchievements((IAchievement[] achievements) =>
			{
				if (achievements.Length > 0)
					EatMe.Scripts.Util.MonoSingleton<AchievementService>.Instance.OnReceivingAchievmentData(achievements.ToList());
			});
		}

		public virtual void ClearCachedUserId()
		{
			// Clears the cached id by writing an empty string under SOCIAL_USER_ID.
			EatMe.Scripts.Util.MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.SOCIAL_USER_ID, string.Empty);
		}
	}
}
