/*
 * Implements SocialService on Google Play Games. Initialize activates PlayGamesPlatform so Unity's
 * Social API routes to it, and every member afterwards checks Social.localUser.authenticated
 * before acting. Login, server auth code retrieval and SignOut throw when called in the wrong
 * authentication state. Leaderboard, achievement and UI calls do nothing when not authenticated.
 * Results reach the caller only through the callbacks it passes in.
 */
using System;
using System.Linq;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using UnityEngine.SocialPlatforms.Impl;
using BranoVex.Util;

using GooglePlayGames.BasicApi;
using EatMe.Achievement;
using Debug = BranoVex.Util.Debug;

namespace BranoVex.Auth.SocialAPI
{
	public class GPGService : SocialService
	{
		public override bool Authenticated {
			get {
				return Social.localUser.authenticated;
			}
		}

		public override string DefaultPlayerName
		{
			get { return Authenticated ? Social.localUser.userName : string.Empty; }
		}

		public override string DefaultPlayerEmail
		{
			// The cast depends on Initialize having activated Play Games as the Social platform.
			get { return Authenticated ? ((PlayGamesLocalUser)Social.localUser).Email : string.Empty; }
		}

		public override string UserId
		{
			get { return Authenticated ? Social.localUser.id : string.Empty; }
		}

		/// <summary>
		/// Must run before any other member; uses the default client configuration and enables
		/// plugin logging only in debug builds.
		/// </summary>
		public override void Initialize()
		{
			PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

			//Initialize the configuration and activate PlayGameServices 
			PlayGamesPlatform.InitializeInstance(config);

			PlayGamesPlatform.DebugLogEnabled = UnityEngine.Debug.isDebugBuild;

			PlayGamesPlatform.Activate();
		}

        /// <summary>
        /// The status code is ignored, so the callback receives whatever code comes back, possibly
        /// empty, which LoginService treats as a failed login.
        /// </summary>
        public override void GetServerAuthToken(Action<string> callback)
        {
            if (Authenticated)
            {
                PlayGamesPlatform.Instance.GetServerAuthCode(
                    (CommonStatusCodes status, string code) =>
                {
                	callback(code);
                }
                );
            }
            else
            {
                throw new NotAuthenticatedException();
            }
        }

        /// <summary>
        /// Unlike SocialLogout, which is silent, this throws when nobody is signed in.
        /// </summary>
        public void SignOut()
        {
            if (Authenticated)
            {
                PlayGamesPlatform.Instance.SignOut();
            }
            else
            {
                throw new NotAuthenticatedException();
            }
        }

		/// <summary>
		/// Throws when already signed in, so callers check IsLoggedIn before asking.
		/// </summary>
		public override void AttemptToLogin(Action<bool> loginResultCallback)
		{
			if(!Authenticated)
			{
				Social.localUser.Authenticate(loginResultCallback);
			}
			else
			{
				throw new AlreadyAuthenticatedException();
			}
		}

		public override void SocialLogout()
		{
			if(Social.localUser.authenticated )
			{
				PlayGamesPlatform.Instance.SignOut();
			}
		}

		public override void UpdateLeaderboardScore(string leaderboardId, long score)
		{
			if(Authenticated)
			{
				Social.ReportScore(score, leaderboardId, (bool status) =>
				{
					Debug.Log(string.Format("Submitted Leaderboard Score to GPG leaderboard {2}: {0}, success: {1}", score, status, leaderboardId));
				});
			}
		}

		public override void ShowLeaderboard(string leaderboardId)
		{
			Debug.Log("Showing leaderbard: " + Authenticated + "leaderbard: " + leaderboardId);
			if(Authenticated)
			{
				PlayGamesPlatform.Instance.ShowLeaderboardUI(leaderboardId);
			}
		}

        /// <summary>
        /// Counts completed entries among the loaded achievements, or reports -1 right away when
        /// not authenticated.
        /// </summary>
        public override void GetCompletedAchievementCount(Action<int> callback)
        {
			if (Authenticated)
            {
				Debug.Log("[GPGService] Getting Completed Achievement Count");
				PlayGamesPlatform.Instance.LoadAchievements(delegate (IAchievement[] achievements)
				{
					int completedCount = achievements.Count(i => i.completed);
					Debug.Log(string.Format("[GPGService] Total achievements : {0}", achievements.Length));
					Debug.Log(string.Format("[GPGService] Completed achievements : {0}", completedCount));
					callback(completedCount);
				});
            }
            else
            {
				Debug.Log("[GPGService] Failed to get completed achievement count due to not Authenticated.");
                callback(-1);
            }
        }

		/// <summary>
        /// Uses GPGS API to report achievement progress
        /// </summary>
        /// <param name="aData"></param>
        /// <param name="progress"></param>
        /// <param name="callback"></param>
        public override void ReportProgress(AchievementData aData, double progress, Action<bool> callback)
        {
            if (Authenticated)
            {
                // Non-incremental achievements send progress unchanged, while incremental ones
                // send it as a step count cast to int, so 2.7 becomes 2 steps. The callback is
                // skipped if null and never runs when not authenticated.
                if (aData.isIncremental == false)
                {
                    Social.ReportProgress(aData.googleId, progress, (bool status) =>
                    {
                        Debug.Log(string.Format("Unlocked Achievement to GPG {2}: {0}, success: {1}", progress, status, aData.googleId));
                        if (callback != null)
                            callback(status);
                    });
                }
                else
                {
                    PlayGamesPlatform.Instance.IncrementAchievement(aData.googleId, (int)progress,
                        (bool status) =>
                        {
                            Debug.Log(string.Format("Incremented Achievement to GPG {2}: {0}, success: {1}", progress, status, aData.googleId));
                            if (callback != null)
                                callback(status);
                        });
                }
            }
        }
		public override void ShowAchievementsUI()
		{
			if(Authenticated)
			{
				Social.ShowAchievementsUI();
			}
		}
	}
}
