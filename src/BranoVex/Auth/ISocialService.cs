/*
 * Contract for a social-platform service covering login and logout, server auth tokens,
 * leaderboards, achievements and friend lists; results come back through callbacks or the
 * OnFriendDataRecieved event rather than return values.
 */
using System;
using System.Collections.Generic;
using EatMe.Achievement;
using EatMe.FriendList;

namespace BranoVex.Auth
{
    public interface ISocialService
    {
        bool IsLoggedIn { get; }
        bool Authenticated { get;  }

        string DefaultPlayerName { get; }
        string DefaultPlayerEmail { get; }
        string UserId { get; }

        void AttemptToLogin(Action<bool> loginResultCallback);
        void SocialLogout();
        void GetServerAuthToken(Action<string> callback);
        void Initialize();
        void UpdateLeaderboardScore(string leaderboardId, long score);
        void ShowLeaderboard(string leaderboardId);
        void ReportProgress(AchievementData aData, double progress, Action<bool> callback);
        void ShowAchievementsUI();
        /// <summary>
        /// Takes no callback; the only friend-list channel on this interface is the
        /// OnFriendDataRecieved event.
        /// </summary>
        void GetFriendDataList();
        event Action<List<FriendData>> OnFriendDataRecieved;
        void GetCompletedAchievementCount(Action<int> callback);
        void GetAchievementData();
        void ClearCachedUserId();
    }
}
