/*
 * Decides when to ask the player for a store rating and reacts to the answer, keeping its counters
 * and flags in PlayerPrefs so they survive restarts. OnInitialized subscribes to match results and
 * to the rating plugin's three answer callbacks. Each top-five finish bumps a win counter that
 * expires 24 hours after the latest win. TryShowRateUs calls QueueShow when the latest match was a
 * win and the count is a multiple of five. QueueShow also requires this client version to be
 * unrated and any remind-later stamp to be at least 24 hours old. Rating marks the version rated
 * and opens the store page; declining also marks it rated; remind-later stamps the prompt time.
 */
using System;
using EatMe.Analytics;
using EatMe.Config;
using EatMe.GameOver;
using EatMe.Scripts.Util;
using Calleza.Enums;
using BranoVex.Util;
using SmartLocalization;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace BranoVex.RateUs
{
    public class ServiceRateUs : Singleton<ServiceRateUs>   
    {
        const string GOOGLE_PLAY_URL = "https://play.google.com/store/apps/details?id=com.callezagames.eatme.io";
        const string APPS_STORE_URL = "https://itunes.apple.com/ca/app/eatme.io/idYOUR_APP_ID?mt=8"; 
    
        const string GAME_WON_COUNT_KEY = "rateus_gamewon_count";
        const string GAME_WON_TIME_KEY = "rateus_gamewon_time";
        /// <summary>
        /// Formatted with the client version in rateThisVersionKey, so a new version starts unrated
        /// and can be prompted again.
        /// </summary>
        const string GAME_IS_RATED = "rateus_rated_version_{0}";
        const string LAST_PROMPT_TIME = "ratus_last_prompt_time";

        const string RATE_US_TITLE = "RateUs_Title";
        const string RATE_US_MSG = "RateUs_Msg";
        const string RATE_US_NOW = "RateUs_Now";
        const string RATE_US_LATER = "RateUs_Later";
        const string NO_THANKS = "Button_NoThanks";

        const int RANK_FOR_GAME_WON = 5;
    
        // Once we hit this number, we will show the rate us popup.
        const int GAME_WON_IN_A_ROW = 5;
        const int GAME_WON_EXPIRE_HOUR = 24;

        // We will ask for rating once per day until user rate it.
        const int PROMPT_EXPIRE_HOUR = 24;

        bool IsGameWon;
    
        /// <summary>
        /// Setting the count also stamps the win time, so the 24-hour window runs from the latest
        /// win. The getter reports 0 once that window has passed, so gameWonCount++ after a 30-hour
        /// gap stores 1, not the old count plus one.
        /// </summary>
        int gameWonCount {
            set
            {                           
                PlayerPrefs.SetString (GAME_WON_TIME_KEY, DateTime.Now.Ticks.ToString ());
                PlayerPrefs.SetInt(GAME_WON_COUNT_KEY, value);
                PlayerPrefs.Save ();
            }
            get{ 
                return IsGameWonExpired ? 
                    0 : PlayerPrefs.GetInt(GAME_WON_COUNT_KEY, 0);
            }
        }
    
        long lastGameWonTime {
            get{ 
                return long.Parse(PlayerPrefs.GetString(GAME_WON_TIME_KEY, "0"));
            }
        }

        long lastPromptTime {
            get { return long.Parse (PlayerPrefs.GetString (LAST_PROMPT_TIME, "0")); }
        }

        bool IsLastPromptTimeExpired {
            // With nothing stored, the default "0" gives a DateTime at tick zero, so the first
            // prompt is not blocked by this check.
            get{ return (DateTime.Now - new DateTime (lastPromptTime)).TotalHours >= PROMPT_EXPIRE_HOUR; }
        }
    
        bool IsGameWonExpired {
            get{ return (DateTime.Now - new DateTime (lastGameWonTime)).TotalHours >= GAME_WON_EXPIRE_HOUR; }
        }

        string rateThisVersionKey {
            get{ return string.Format (GAME_IS_RATED, MonoSingleton<ConfigService>.Instance.Config.AuthConfig.ClientVersion); }
        }

        bool IsRatedThisVersion {
            get {             
                return PlayerPrefs.GetInt (rateThisVersionKey, 0) == 1;
            }
            set {
                PlayerPrefs.SetInt (rateThisVersionKey, value? 1 : 0);
                PlayerPrefs.Save ();
            }
        }
    
        protected override void OnInitialized ()
        {
            base.OnInitialized ();

            Singleton<ServiceGameOver>.Instance.OnDeathMatchEndEvent += OnDeathMatchEnd;

            UniRate.Instance.OnUserAttemptToRate += OnUserAttemptToRate;
            UniRate.Instance.OnUserDeclinedToRate += OnUserDeclinedToRate;
            UniRate.Instance.OnUserWantReminderToRate += OnUserWantReminderToRate;
            UniRatePlugin.InitUniRateAndroid ();
        }

        public static void OpenRatePage ()
        {
            UniRatePlugin.OpenAndroidRatePage (GOOGLE_PLAY_URL);            
        }

        void OnUserAttemptToRate()
        {
            Debug.LogFormat ("OnUserAttemptToRate : {0}", rateThisVersionKey);
            IsRatedThisVersion = true;
            RateUs();
        }

        void OnUserDeclinedToRate()
        {
            Debug.LogFormat ("OnUserDeclinedToRate : {0}", rateThisVersionKey);
            IsRatedThisVersion = true;
        }

        void OnUserWantReminderToRate()
        {
            Debug.LogFormat ("OnUserWantReminderToRate : {0}", rateThisVersionKey);
            // Only this answer stamps the prompt time; the other two set the rated flag, which
            // already stops QueueShow.
            PlayerPrefs.SetString (LAST_PROMPT_TIME, DateTime.Now.Ticks.ToString ());
        }

        void OnDeathMatchEnd(int playerRank)
        {            
            // Ranks 0 to 4 count as a win: rank 4 wins, while rank 5 or a negative rank does not.
            // The flag stays set for TryShowRateUs.
            IsGameWon = playerRank >= 0 && playerRank < RANK_FOR_GAME_WON;

            if (IsGameWon) 
            {
                gameWonCount++;
            }
        }

        public void QueueShow ()
        {           
            if(!IsRatedThisVersion && IsLastPromptTimeExpired)
            {
                var body = LanguageManager.Instance.GetTextValue (RATE_US_MSG);
                var title = LanguageManager.Instance.GetTextValue (RATE_US_TITLE);
                var yes = LanguageManager.Instance.GetTextValue (RATE_US_NOW);
                var no = LanguageManager.Instance.GetTextValue (NO_THANKS);
                var later = LanguageManager.Instance.GetTextValue (RATE_US_LATER);

                UniRatePlugin.ShowPrompt (title, body, yes, no,  later);
            }            

            // Cleared whether or not the prompt appeared, so TryShowRateUs cannot fire again until
            // another match ends in a win.
            IsGameWon = false;
        }

        public void RateUs()
        {            
            OpenRatePage ();
            Singleton<AnalyticsService>.Instance.SendEvent (AnalyticEvent.CLICK_REVIEW_APP);
        }

        public void TryShowRateUs()
        {          
            // Example: five wins, each within 24 hours of the one before, give a count of 5, and 5
            // % 5 == 0, so the prompt is queued. A sixth win gives 6 and does not.
            if (IsGameWon && gameWonCount > 0 && gameWonCount % GAME_WON_IN_A_ROW == 0)
            {
                QueueShow ();
            }
        }
    }
}
