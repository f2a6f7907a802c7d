/*
 * Keeps achievement progress for the player and feeds it to platform achievements. Gameplay code
 * calls the Update methods. Most of them add to a running total in PlayerPrefs, keyed by an
 * AchievementPrefs name, and then pass the new amount to the AchievementCategory for that
 * achievement type. Categories exist only after OnReceivingAchievmentData has stored the
 * platform's achievement list and the coroutine has parsed the AchievementData text resource.
 * Until then the Update methods only touch PlayerPrefs. Reward packets from the server add to
 * per-game totals, and ResetCounters clears those totals and the two leaderboard flags.
 */
using UnityEngine;
using System.Collections;
using Calleza.Packets;
using BranoVex.Network.Packets;
using BranoVex.Util;
using System;
using System.Linq;
using BranoVex.Network;
using EatMe.Config;
using Calleza.Enums;
using System.Collections.Generic;
using Debug = BranoVex.Util.Debug;
namespace EatMe.Achievement
{
    public class AchievementService : Scripts.Util.MonoSingleton<AchievementService>
    {

        /// <summary>
        /// Marked Serializable so Unity can show and store these string fields in the Inspector.
        /// </summary>
        [System.Serializable]
        public class AchievementConfig
        {
            public string FishSize500;
            public string FishSize1500;
            public string FishSize4000;
            public string SplitCount2;
            public string SplitCount6;
            public string LayEgg1;
            public string LayEgg100;
            public string LayEgg1000;
            public string EatFish1;
            public string EatFish100;
            public string EatFish1000;
            public string LBoardTop5FirstTime;
            public string LBoardTopPos10Time;
            public string LBoardTop2Cont5Time;
            public string GamePlay10;
            public string GamePlay100;
            public string GamePlay1000;
            public string BombTrap5;
            public string BombTrap100;
            public string EatEgg10;
            public string EatEgg1000;
            public string CollectCoin100;
            public string CollectCoin3000;
            public string CollectCoin10000;
            public string CollectFish8;
            public string CollectFish15;
        }

        /// <summary>
        /// Each member's name is used directly as a PlayerPrefs key through ToString, so renaming a
        /// member starts a new counter at zero. The counterPref column of the data file must match
        /// these names exactly, because Enum.Parse throws on any other text.
        /// </summary>
        public enum AchievementPrefs
        {
            LAY_EGG_COUNT,
            EAT_FISH_COUNT,
            LBOARD_TOP_5_COUNT,
            LBOARD_TOP_COUNT,
            LBOARD_TOP2_CONT_COUNT,
            GAME_PLAY_CUNT,
            BOMB_TRAPPED_COUNT,
            EAT_EGG_COUNT,
            COLLECT_COIN_COUNT,
            COINS_10_COUNT,
            COLLECT_FISH_COUNT,

            FISH_SIZE_500,
            FISH_SIZE_1500,
            FISH_SIZE_4000,
            SPLIT_SIZE_2,
            SPLIT_SIZE_6,
            NONE
        }
        public string AchievementsUrl;

        /// <summary>
        /// These NonSerialized fields are runtime values only; Unity does not save them with the
        /// object.
        /// </summary>
        [System.NonSerialized]
        public int splitCount;
        [System.NonSerialized]
        public int layEggCount;
        [System.NonSerialized]
        public int gamePlayCount;
        [System.NonSerialized]
        public int bombTrappCount;
        [System.NonSerialized]
        public int achievementsCompletedInGame;
        [System.NonSerialized]
        public int coinsEarnedFromAchievements;
        /// <summary>
        /// Starts with an empty handler, so the event is never null even when nothing has
        /// subscribed.
        /// </summary>
        public event System.Action<int> ActionOnAchievementCompleted = (a) => { };
        /// <summary>
        /// Filled by the loader with one category for each distinct type in the data file. It stays
        /// empty until loading finishes.
        /// </summary>
        public List<AchievementCategory> achievementCategoryList = new List<AchievementCategory>();
        /// <summary>
        /// Holds every parsed row of the data file, across all types.
        /// </summary>
        List<AchievementData> achievementDataList = new List<AchievementData>();
        /// <summary>
        /// The platform's achievements passed to OnReceivingAchievmentData. Rows are matched
        /// against this list by platform id.
        /// </summary>
        List<UnityEngine.SocialPlatforms.IAchievement> iAchievementList = new List<UnityEngine.SocialPlatforms.IAchievement>();
        public AchievementService()
        {
        }
        public bool isLoggedIn { get { return Scripts.Util.MonoSingleton<BranoVex.Auth.LoginService>.Instance.IsLoggedInToSocialService; } }

        /// <summary>
        /// Null or empty both mean the data has not loaded yet, so every Update method skips
        /// reporting.
        /// </summary>
        bool CategoryListIsNull { get { return achievementCategoryList == null || achievementCategoryList.Count == 0; } }

        void Start()
        {
            // Registers this object for packet listeners, which is how
            // OnReceivedAchievementRewardData receives SM_ACHIEVEMENT_REWARD.
            Server.INSTANCE.RegisterPacketListeners(this);
        }

        public void ShowAchievements()
        {
            // If the user is not signed in, the method starts a login and subscribes itself to the
            // connect event. When that event fires, it runs again, takes this branch, shows the
            // list and unsubscribes. Removing a handler that was never added does nothing.
            if (UnityEngine.Social.localUser.authenticated)
            {
                Scripts.Util.MonoSingleton<BranoVex.Auth.LoginService>.Instance.ShowAchievements();
                Scripts.Util.MonoSingleton<BranoVex.Auth.LoginService>.Instance.OnConnectedToSocialNetwork -= ShowAchievements;

            }
            else
            {
                Scripts.Util.MonoSingleton<BranoVex.Auth.LoginService>.Instance.LoginToSocialPlatform();
                Scripts.Util.MonoSingleton<BranoVex.Auth.LoginService>.Instance.OnConnectedToSocialNetwork += ShowAchievements;
            }
        }

        public void UpdateAchievements(SM_GAME_OVER gameOver)
        {
            UpdateGamePlayCount(gameOver.gamesPlayed);
            // The flag is stored as text; bool.Parse throws a FormatException on anything other
            // than true or false. If the player did not reach the top two during this game, the
            // streak counter goes back to zero.
            if (!bool.Parse(Scripts.Util.MonoSingleton<ConfigService>.Instance.GetPlayerPref(ConfigNames.LEADERBOARD_DATA_TOP2, false)))
            {
                PlayerPrefs.SetInt(AchievementPrefs.LBOARD_TOP2_CONT_COUNT.ToString(), 0);
            }
        }

        public void UpdateFishSize(short size)
        {
            // Sends the absolute size, not an increment, and keeps no counter. First throws if the
            // data file has no FishSize rows.
            if (!CategoryListIsNull)
                achievementCategoryList.First(x => x.type == AchievementType.FishSize).ReportAchievement(size);
        }

        public void UpdateSplitCount(int count)
        {
            if (!CategoryListIsNull)
                achievementCategoryList.First(x => x.type == AchievementType.Split).ReportAchievement(count);
        }

        public void UpdateLayEggCount(int count)
        {

            // The stored total grows by count, but the category receives only this call's count,
            // not the total. The other counting methods below work the same way.
            IncreamentPrefValueBy(AchievementPrefs.LAY_EGG_COUNT, count);
            if (!CategoryListIsNull)
                achievementCategoryList.First(x => x.type == AchievementType.LayEgg).ReportAchievement(count);
        }
        public void UpdateEatFishCount(int kill)
        {
            IncreamentPrefValueBy(AchievementPrefs.EAT_FISH_COUNT, kill);
            if (!CategoryListIsNull)
                achievementCategoryList.First(x => x.type == AchievementType.EatFish).ReportAchievement(kill);
        }

        public void UpdateLeaderBoardPos(int pos)
        {
            // Counts every call at position five or better, with no once-per-game guard.
            if (pos <= 5)
            {
                IncreamentPrefValueBy(AchievementPrefs.LBOARD_TOP_5_COUNT, 1);
            }
            // The flag limits this to once per game: only the first first-place report counts
            // until ResetCounters clears the flag.
            if (pos == 1 && !bool.Parse(Scripts.Util.MonoSingleton<ConfigService>.Instance.GetPlayerPref(ConfigNames.LEADERBOARD_DATA_TOP, false)))
            {
                IncreamentPrefValueBy(AchievementPrefs.LBOARD_TOP_COUNT, 1);
                Scripts.Util.MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.LEADERBOARD_DATA_TOP, true);
            }
            // Also once per game. The same flag is read by UpdateAchievements at game over to
            // decide whether the streak continues. For example, finishing second, first, then
            // fourth gives 1, 2, and then 0 after the third game.
            if (!bool.Parse(Scripts.Util.MonoSingleton<ConfigService>.Instance.GetPlayerPref(ConfigNames.LEADERBOARD_DATA_TOP2, false)) && pos <= 2)
            {
                IncreamentPrefValueBy(AchievementPrefs.LBOARD_TOP2_CONT_COUNT, 1);
                Scripts.Util.MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.LEADERBOARD_DATA_TOP2, true);
            }
            // Reports 1 whatever the position was.
            if (!CategoryListIsNull)
                achievementCategoryList.First(x => x.type == AchievementType.LeaderBoardPos).ReportAchievement(1);
        }

        public void UpdateGamePlayCount(int count)
        {
            AchievementPrefs pred = AchievementPrefs.GAME_PLAY_CUNT;
            // count is a running total of games played, so the difference from the stored total
            // gives the new games. For example, stored 40 and count 42 gives 2, the stored value
            // becomes 42, and the category receives 2. A lower count makes the difference negative
            // and lowers the stored value to match.
            gamePlayCount = count - GetPrefsValue(pred);
            IncreamentPrefValueBy(pred, gamePlayCount);
            Debug.Log("[Achievement] gamePlayCount : " + gamePlayCount);
            if (!CategoryListIsNull)
                achievementCategoryList.First(x => x.type == AchievementType.GamePlay).ReportAchievement(gamePlayCount);
        }

        public void UpdateBombTrappCount(int count)
        {
            IncreamentPrefValueBy(AchievementPrefs.BOMB_TRAPPED_COUNT, count);
            if (!CategoryListIsNull)
                achievementCategoryList.First(x => x.type == AchievementType.BombTrap).ReportAchievement(count);
        }

        public void UpdateEatEggCount(int count)
        {
            IncreamentPrefValueBy(AchievementPrefs.EAT_EGG_COUNT, count);
            if (!CategoryListIsNull)
                achievementCategoryList.First(x => x.type == AchievementType.EatEgg).ReportAchievement(count);
        }

        public void UpdateCoinCount(int count)
        {
            IncreamentPrefValueBy(AchievementPrefs.COLLECT_COIN_COUNT, count);
            if (!CategoryListIsNull)
                achievementCategoryList.First(x => x.type == AchievementType.CoinCollect).ReportAchievement(count);
        }

        public void UpdatedCollectedFishCount(int count)
        {
            // Zero or negative counts are ignored, and no PlayerPrefs counter is kept for this
            // type.
            if (count <= 0) { return; }
            if (!CategoryListIsNull)
                achievementCategoryList.First(x => x.type == AchievementType.FishCollect).ReportAchievement(count);
        }

        void IncreamentPrefValueBy(AchievementService.AchievementPrefs pref, int value)
        {
            // Reads, adds and writes back, with a missing key counting as 0.
            int achievementCount = PlayerPrefs.GetInt(pref.ToString(), 0);
            PlayerPrefs.SetInt(pref.ToString(), achievementCount + value);
        }

        int GetPrefsValue(AchievementPrefs pref)
        {
            return PlayerPrefs.GetInt(pref.ToString(), 0);
        }

        public void ResetCounters()
        {
            // gamePlayCount is not cleared here because UpdateGamePlayCount overwrites it on every
            // call.
            splitCount = 0;
            layEggCount = 0;
            bombTrappCount = 0;
            achievementsCompletedInGame = 0;
            coinsEarnedFromAchievements = 0;
            // Clearing both flags lets UpdateLeaderBoardPos count first place and top two again
            // for the next game.
            Scripts.Util.MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.LEADERBOARD_DATA_TOP, false);
            Scripts.Util.MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.LEADERBOARD_DATA_TOP2, false);
        }

        [PacketListener]
        void OnReceivedAchievementRewardData(SM_ACHIEVEMENT_REWARD packet)
        {
            // Each reward adds its coins and one completed achievement to totals that last until
            // ResetCounters.
            foreach (var reward in packet.rewards)
            {
                Debug.Log("#[Achievement] Coins : " + reward.chipsReward + " Rewarded for : " + reward.id);
                coinsEarnedFromAchievements += reward.chipsReward;
                achievementsCompletedInGame++;
            }
        }

        IEnumerator LoadAchievementDataFromResource()
        {
            ResourceRequest request = Resources.LoadAsync("AchievementData");
            // Waits until the asynchronous load finishes before reading the asset.
            yield return request;
            TextAsset tx = request.asset as TextAsset;
            string[] lineData = tx.text.Split('\n');
            List<AchievementType> typeList = new List<AchievementType>();
            List<AchievementType> distinctTypeList = new List<AchievementType>();
            List<AchievementData> sameTypeDataList = new List<AchievementData>();
            AchievementCategory aCatogery = new AchievementCategory();
            // Starts at 1 to skip the header line. Every other line that is not empty needs at
            // least eight comma-separated fields, in this order: id, type, counter key, Google id,
            // iOS id, Facebook id, steps, incremental flag. A malformed field throws and stops the
            // coroutine.
            for (int i = 1; i < lineData.Length; i++)
            {
                string line = lineData[i];
                if (string.IsNullOrEmpty(line)) { continue; }
                string[] fields = line.Split(',');
                string enumIdString = fields[0];
                string typeString = fields[1];
                string counterPrefString = fields[2];
                string googleIdString = fields[3];
                string iosIdString = fields[4];
                string fbIdString = fields[5];
                string stepString = fields[6];
                string isIncrementalString = fields[7];

                typeList.Add((AchievementType)Enum.Parse(typeof(AchievementType), typeString));
                AchievementData aData = new AchievementData()
                {
                    enumId = (AchievementID)Enum.Parse(typeof(AchievementID), enumIdString),
                    type = (AchievementType)Enum.Parse(typeof(AchievementType), typeString),
                    counterPref = (AchievementPrefs)Enum.Parse(typeof(AchievementPrefs), counterPrefString),
                    googleId = googleIdString,
                    iosId = iosIdString,
                    fbId = fbIdString,
                    steps = int.Parse(stepString),
                    isIncremental = bool.Parse(isIncrementalString),
                    iData = GetIAchievementForAchievement(Application.platform == RuntimePlatform.Android ? googleIdString : iosIdString)
                };
                achievementDataList.Add(aData);

            }

            // Distinct keeps the first-seen order, so categories follow the order in the file.
            distinctTypeList = typeList.Distinct().ToList();
            foreach (AchievementType t in distinctTypeList)
            {
                sameTypeDataList = achievementDataList.Where(x => x.type == t).ToList();
                aCatogery = new AchievementCategory()
                {
                    type = t,
                    achievementDataList = sameTypeDataList
                };
                // ForEach runs immediately, so each row's OnComplete is bound to the category just
                // built, even though the aCatogery variable is reused on the next pass.
                sameTypeDataList.ForEach(data => data.OnComplete += aCatogery.OnAchievementCompleted);
                achievementCategoryList.Add(aCatogery);

            }
            // Runs after all categories are built, so local counters are synced to platform
            // progress and hidden achievements revealed only once everything has loaded.
            SetPrefsToVal(achievementDataList);
            RevealHiddenAchievements();
        }

        public void OnReceivingAchievmentData(List<UnityEngine.SocialPlatforms.IAchievement> aList)
        {
            // Must be stored before parsing, because GetIAchievementForAchievement reads this list
            // for each row.
            iAchievementList = aList;
            StartCoroutine(LoadAchievementDataFromResource());

        }

        UnityEngine.SocialPlatforms.IAchievement GetIAchievementForAchievement(string id)
        {
            UnityEngine.SocialPlatforms.IAchievement currentIAchievement = null;
            // Returns null when the platform list is empty or has no matching id. SetPrefsToVal
            // then skips that row.
            if (iAchievementList.Count == 0) { return currentIAchievement; }
            currentIAchievement = iAchievementList.FirstOrDefault(x => x.id == id);
            return currentIAchievement;
        }

        public void RevealHiddenAchievements()
        {
            if (!CategoryListIsNull)
            {
                // Only the FishSize and Split categories are revealed. First throws if either type
                // is absent from the data.
                achievementCategoryList.First(x => x.type == AchievementType.FishSize).RevealHiddenAchievements();
                achievementCategoryList.First(x => x.type == AchievementType.Split).RevealHiddenAchievements();
            }
        }

        void SetPrefsToVal(List<AchievementData> aDataList)
        {
            foreach (AchievementData data in aDataList)
            {
                // Rows that are not incremental, or that have no platform data, leave their
                // counter unchanged.
                if (data.iData != null && data.isIncremental)
                {
                    // The platform's progress (a percentage) is turned back into a step count. The local counter
                    // is only ever raised to it, never lowered, so progress made on another device
                    // is kept without wiping larger local counts.
                    int currentVal = (int)(data.iData.percentCompleted / 100 * data.steps);
                    // For example, 40 percent of 250 steps gives 100, so a stored 60 is raised to
                    // 100 and a stored 130 is kept.
                    int localPrefsVal = PlayerPrefs.GetInt(data.counterPref.ToString(), 0);
                    if (localPrefsVal < currentVal)
                    {
                        PlayerPrefs.SetInt(data.counterPref.ToString(), currentVal);
                    }
                }

            }
        }
    }
}
