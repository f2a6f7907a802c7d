/*
 * Decides when an ad may be shown and shows interstitial and rewarded video ads using two
 * providers: Unity Ads plays video ads and AdMob loads text-or-image interstitials. Start
 * initializes Unity Ads on supported platforms and requests the first ads. Callers check
 * IsAvailable and the readiness properties, then call Show. Provider results flow into the private
 * On... handlers. These update the shared cooldown timestamp and the video countdown, request the
 * next ad, and raise InterstitialAdCallback or RewardedVideoAdCallback with an AdResult. The
 * countdown decides, at each request and show, which provider an interstitial uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EatMe.Config;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

namespace EatMe.Ads
{
    public class AdsService : MonoSingleton<AdsService>
    {
        #region Events

        /// <summary>
        /// Raised with Missed, Failed, Skipped or Finished for interstitials; nothing is raised
        /// when Show passes the chance roll but finds no ready ad.
        /// </summary>
        public event Action<AdResult> InterstitialAdCallback;
        /// <summary>
        /// Raised with Failed, Skipped or Finished once a rewarded video started by Show reports
        /// its result.
        /// </summary>
        public event Action<AdResult> RewardedVideoAdCallback;
        /// <summary>
        /// Raised with the readiness flag; the value passed is IsRewardedVideoAdReady, which asks
        /// Unity Ads directly rather than reading the stored field.
        /// </summary>
        public event Action<bool> OnRequestRewardVideoResult;

        #endregion

        #region Readonly

        private readonly String zoneId = String.Empty;

        #endregion

        #region Fields

        /// <summary>
        /// A fresh AdMob instance is created on each interstitial request made while the countdown
        /// is above zero; until such a request it stays null.
        /// </summary>
        private InterstitialAd interstitialAd;
        private RewardBasedVideoAd rewardBasedVideoAd;

        /// <summary>
        /// Passed to Advertisement.Initialize in Start; the Android id is used on every platform
        /// other than iPhone, including the editor.
        /// </summary>
        private string UnityAdsGameIdIOS = "YOUR_UNITY_ADS_GAME_ID_IOS";
        private string UnityAdsGameIdAndroid = "YOUR_UNITY_ADS_GAME_ID_ANDROID";

        #endregion

        #region Const

        private const String ADMOB_INTERSTITIAL_TEXT_OR_IMAGE_AD_ID = "YOUR_ADMOB_INTERSTITIAL_AD_UNIT_ID";
        /// <summary>
        /// Unity Ads placement ids: the first for video interstitials, the second for rewarded
        /// videos and the IsRewardedVideoAdReady check.
        /// </summary>
        private const String UNITY_INTERSTITIAL_VIDEO_AD_ID = "video";
        private const String UNITY_REWARDED_VIDEO_AD_ID = "rewardedVideo";
        /// <summary>
        /// Cooldown config value that switches ads off entirely in IsAvailable.
        /// </summary>
        private const Int32 SHOW_AD_EVENT_INTERVAL_SECONDS_DISABLE_VALUE = -1;

        #endregion

        #region Private Fields

        /// <summary>
        /// Time of the last finished interstitial or rewarded video. It starts at
        /// DateTime.MinValue, so the first cooldown check passes for any realistic cooldown.
        /// </summary>
        private DateTime lastShowAdDateTime;
        /// <summary>
        /// Finished text-or-image interstitials left before the next interstitial is a video; zero
        /// or below means video, and the starting value 0 makes the first one a video. Example:
        /// with VIDEO_AD_FREQUENCY 3, a finished video sets it to 3, three finished text ads bring
        /// it to 0, and the next interstitial is a video again.
        /// </summary>
        private Int32 videoAdsCountdowner;
        /// <summary>
        /// Retry delay in seconds for rewarded videos; grows by one per failure and is reset to
        /// zero when a video is received.
        /// </summary>
        private Int32 requestVideoAdsDelaySec;
        private Boolean isRewardedVideoAdReady = false;

        #endregion

        #region Public Methods And Operators

        /// <summary>
        /// True in the editor, on iOS and on Android; gates Unity Ads initialization in Start.
        /// </summary>
        public Boolean IsSupported
        {
            get { return Application.isEditor || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android; }
        }

        /// <summary>
        /// Checks run in order: the game-data ads switch, the config ads switch, the disable value,
        /// the cooldown since lastShowAdDateTime, then minimum games played. Example: with a
        /// cooldown of 60 and an ad finished 45 s ago, it logs 15 remaining seconds and returns
        /// false.
        /// </summary>
        public Boolean IsAvailable
        {
            get
            {
                if (!GameDataContainer.AdsEnabled)
                    return false;

                if (!AdsEnableOsCheck())
                    return false;

                var cooldown = MonoSingleton<ConfigService>.Instance.GetConfigFloat(ConfigNames.SHOW_AD_EVENT_INTERVAL_SECONDS);

                // Exact float comparison: only -1 disables ads, while any other negative cooldown
                // makes the elapsed-time check below always pass.
                if (cooldown == SHOW_AD_EVENT_INTERVAL_SECONDS_DISABLE_VALUE)
                    return false;

                if ((DateTime.Now - this.lastShowAdDateTime).TotalSeconds < cooldown)
                {
                    Debug.LogFormat("Ads on cooldown: {0} secs", cooldown - (DateTime.Now - this.lastShowAdDateTime).TotalSeconds);
                    return false;
                }

                // A player whose games played equal the configured minimum passes.
                if (GameDataContainer.PlayerData.PlayerStats.gamesPlayed < MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.MIN_GAMES_TO_WATCH_ADS))
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// Asks whichever provider the current countdown selects: Unity Ads when a video is due,
        /// otherwise the AdMob interstitial's loaded state.
        /// </summary>
        public Boolean IsInterstitialAdReady
        {
            get
            {
                if (IsTimeToWatchVideoAd)
                {
                    return Advertisement.IsReady();
                }
                else
                {
                    return interstitialAd.IsLoaded();
                }
            }
        }

        /// <summary>
        /// Queried from Unity Ads for the rewarded placement on every read.
        /// </summary>
        public Boolean IsRewardedVideoAdReady
        {
            get { return Advertisement.IsReady(UNITY_REWARDED_VIDEO_AD_ID); }
        }

        public Boolean IsTimeToWatchVideoAd
        {
            get { return this.videoAdsCountdowner <= 0; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Both Request calls run whether or not IsSupported allowed initialization.
        /// </summary>
        private void Start()
        {
            if (IsSupported)
            {
                Advertisement.Initialize(Application.platform == RuntimePlatform.IPhonePlayer ? UnityAdsGameIdIOS : UnityAdsGameIdAndroid, Debug.isDebugBuild);
            }

            this.Request(AdType.Interstitial);
            this.Request(AdType.RewardedVideo);
        }

        /// <summary>
        /// Only interstitial requests do work. When a video is due, nothing is loaded here and
        /// Unity Ads readiness is checked at show time; otherwise a new AdMob interstitial is
        /// loaded with a default request. Banner and rewarded video requests only log.
        /// </summary>
        private void Request(AdType type)
        {
            Debug.LogFormat(
                "[Ads Service] Request. (Ads - Type: {0})",
                type);

            switch (type)
            {
                case AdType.Banner:
                    break;

                case AdType.Interstitial:
                    if (IsTimeToWatchVideoAd)
                    {
                        Debug.Log("[Ads Service] ^ Video ^");
                    }
                    else
                    {
                        Debug.Log("[Ads Service] ^ Text or Image ^");
                        this.interstitialAd = new InterstitialAd(ADMOB_INTERSTITIAL_TEXT_OR_IMAGE_AD_ID);

                        var request = new AdRequest.Builder().Build();
                        this.interstitialAd.LoadAd(request);

                        // Load handlers are detached again in OnInterstitialAdReceived or
                        // OnInterstitialAdFailToLoaded.
                        this.interstitialAd.OnAdLoaded += OnInterstitialAdReceived;
                        this.interstitialAd.OnAdFailedToLoad += OnInterstitialAdFailToLoaded;
                    }
                    break;

                case AdType.RewardedVideo:
                    break;
            }
        }

        /// <summary>
        /// Show does not check IsAvailable or the cooldown itself; it only applies the chance roll
        /// and readiness.
        /// </summary>
        public void Show(AdType type)
        {
            Debug.LogFormat(
                "[Ads Service] Show. (Ad - Type: {0})",
                type);

            switch (type)
            {
                case AdType.Banner:
                    break;

                case AdType.Interstitial:
                    // Range(0, 100) returns 0 to 99, and the ad is missed when the roll exceeds
                    // the configured percent. Example: with 30, rolls 0 to 30 show and 31 to 99
                    // miss, so 31 of 100 rolls pass.
                    var isChanceToShowAdMissed = UnityEngine.Random.Range(0, 100) > MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.CHANCE_TO_SHOW_AD_PERCENT);

                    if (isChanceToShowAdMissed)
                    {
                        Debug.Log("[Ads Service] Missed a Interstitial Ad chance!");
                        if (this.InterstitialAdCallback != null)
                            this.InterstitialAdCallback(AdResult.Missed);
                    }

                    if (!isChanceToShowAdMissed && IsInterstitialAdReady)
                    {
                        // The provider is chosen again from the countdown, matching the choice
                        // IsInterstitialAdReady just made.
                        if (IsTimeToWatchVideoAd)
                        {
                            Debug.Log("[Ads Service] ^ Video ^");
                            var options = new ShowOptions();
                            options.resultCallback = OnInterstitialAdCallback;
                            Advertisement.Show(UNITY_INTERSTITIAL_VIDEO_AD_ID, options);
                        }
                        else
                        {
                            Debug.Log("[Ads Service] ^ Text or Image ^");
                            this.interstitialAd.Show();
                            // The AdMob close event routes to the EventArgs overload of
                            // OnInterstitialAdCallback, which counts every close as finished.
                            this.interstitialAd.OnAdClosed += OnInterstitialAdCallback;
                        }
                    }
                    break;

                case AdType.RewardedVideo:
                    // Rewarded videos skip the chance roll; if none is ready, nothing is shown and
                    // no callback fires.
                    if (IsRewardedVideoAdReady)
                    {
                        var options = new ShowOptions();
                        options.resultCallback = OnRewardedVideoAdCallback;
                        Advertisement.Show(UNITY_REWARDED_VIDEO_AD_ID, options);
                    }
                    break;
            }
        }

        #region Interestial Ad Methods

        /// <summary>
        /// Adapts the AdMob load event signature to the parameterless handler.
        /// </summary>
        private void OnInterstitialAdReceived(object sender, EventArgs args)
        {
            OnInterstitialAdReceived();
        }

        private void OnInterstitialAdReceived()
        {
            Debug.Log("[Ads Service] Interstitial Ad Received.");
            this.interstitialAd.OnAdLoaded -= OnInterstitialAdReceived;
            this.interstitialAd.OnAdFailedToLoad -= OnInterstitialAdFailToLoaded;
        }

        /// <summary>
        /// AdMob close handler: a closed text-or-image interstitial counts as finished, so it
        /// starts the cooldown and lowers the countdown.
        /// </summary>
        private void OnInterstitialAdCallback(object sender, EventArgs args)
        {
            OnInterstitialAdClosed();
            OnInterstitialAdFinished();
        }

        /// <summary>
        /// Unity Ads result handler for video interstitials. A failed show goes through the
        /// load-failure path, which re-requests and reports Failed.
        /// </summary>
        private void OnInterstitialAdCallback(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Failed:
                    OnInterstitialAdFailToLoaded();
                    break;

                case ShowResult.Skipped:
                    OnInterstitialAdClosed();
                    OnInterstitialAdSkipped();
                    break;

                case ShowResult.Finished:
                    OnInterstitialAdClosed();
                    OnInterstitialAdFinished();
                    break;
            }
        }

        private void OnInterstitialAdFailToLoaded(object sender, AdFailedToLoadEventArgs args)
        {
            OnInterstitialAdFailToLoaded();
        }

        /// <summary>
        /// Shared by AdMob load failures and Unity Ads show failures. It re-requests an
        /// interstitial at once, with no delay, before reporting Failed.
        /// </summary>
        private void OnInterstitialAdFailToLoaded()
        {
            Debug.Log("[Ads Service] Interstitial Ad Fail to Loaded.");
            this.Request(AdType.Interstitial);
            // The null check covers the video path, where no AdMob instance may have been created
            // yet.
            if (this.interstitialAd != null)
            {
                this.interstitialAd.OnAdLoaded -= OnInterstitialAdReceived;
                this.interstitialAd.OnAdFailedToLoad -= OnInterstitialAdFailToLoaded;
            }

            if (this.InterstitialAdCallback != null)
                this.InterstitialAdCallback(AdResult.Failed);
        }

        /// <summary>
        /// A skipped video changes neither lastShowAdDateTime nor the countdown, so the next
        /// interstitial is again a video.
        /// </summary>
        private void OnInterstitialAdSkipped()
        {
            Debug.Log("[Ads Service] Interstitial Ad Skipped.");
            this.Request(AdType.Interstitial);

            if (this.InterstitialAdCallback != null)
                this.InterstitialAdCallback(AdResult.Skipped);
        }

        /// <summary>
        /// A finished video resets the countdown to VIDEO_AD_FREQUENCY, and a finished text ad
        /// lowers it by one. The countdown must change before Request, because Request reads it to
        /// decide whether to load an AdMob ad.
        /// </summary>
        private void OnInterstitialAdFinished()
        {
            Debug.Log("[Ads Service] Interstitial Ad Finished.");
            this.lastShowAdDateTime = DateTime.Now;
            if (IsTimeToWatchVideoAd)
            {
                this.videoAdsCountdowner = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.VIDEO_AD_FREQUENCY);
            }
            else
            {
                this.videoAdsCountdowner -= 1;
            }
            this.Request(AdType.Interstitial);

            if (this.InterstitialAdCallback != null)
                this.InterstitialAdCallback(AdResult.Finished);
        }

        /// <summary>
        /// Runs before the Finished handler changes the countdown, so this check still sees the
        /// value that chose the provider at show time; only AdMob ads subscribed to OnAdClosed.
        /// </summary>
        private void OnInterstitialAdClosed()
        {
            if(!IsTimeToWatchVideoAd)
                this.interstitialAd.OnAdClosed -= OnInterstitialAdCallback;
        }

        #endregion

        #region Reward Video Ad Methods

        /// <summary>
        /// Marks a rewarded video ready, resets the retry delay and reports readiness to
        /// OnRequestRewardVideoResult subscribers.
        /// </summary>
        private void OnRewardedVideoAdReceived()
        {
            Debug.Log("[Ads Service] Rewarded Video Ad Received.");
            isRewardedVideoAdReady = true;
            requestVideoAdsDelaySec = 0;
            if (OnRequestRewardVideoResult != null)
                OnRequestRewardVideoResult(IsRewardedVideoAdReady);
        }

        /// <summary>
        /// Mirrors the interstitial result handler, but failures retry after a growing delay.
        /// </summary>
        private void OnRewardedVideoAdCallback(ShowResult result)
        {
            switch (result)
            {
                case ShowResult.Failed:
                    OnRewardedVideoAdFailToLoaded();
                    break;

                case ShowResult.Skipped:
                    OnRewardedVideoAdClosed();
                    OnRewardedVideoAdSkipped();
                    break;

                case ShowResult.Finished:
                    OnRewardedVideoAdClosed();
                    OnRewardedVideoAdFinished();
                    break;
            }
        }

        /// <summary>
        /// Coroutine that waits sec seconds, then calls Request; it runs on this component via
        /// StartCoroutine.
        /// </summary>
        IEnumerator RequestAdsWithDelay(AdType type, int sec)
        {
            yield return new WaitForSeconds(sec);
            Request(type);
        }

        private void OnRewardedVideoAdFailToLoaded()
        {
            Debug.Log("[Ads Service] Rewarded Video Ad Fail to Loaded.");
            isRewardedVideoAdReady = false;

            if (OnRequestRewardVideoResult != null)
                OnRequestRewardVideoResult(IsRewardedVideoAdReady);

            // The delay grows by one second per failure since the last received video and is
            // capped at 30. Example: the fourth such failure waits 4 s, and the fortieth waits 30
            // s.
            requestVideoAdsDelaySec += 1;
            StartCoroutine(RequestAdsWithDelay(AdType.RewardedVideo, Math.Min(requestVideoAdsDelaySec, 30)));

            if (this.RewardedVideoAdCallback != null)
                this.RewardedVideoAdCallback(AdResult.Failed);
        }

        /// <summary>
        /// Skipped videos re-request at once and do not start the cooldown.
        /// </summary>
        private void OnRewardedVideoAdSkipped()
        {
            Debug.Log("[Ads Service] Rewarded Video Ad Skipped.");
            this.Request(AdType.RewardedVideo);

            if (this.RewardedVideoAdCallback != null)
            {
                this.RewardedVideoAdCallback(AdResult.Skipped);
            }
        }

        /// <summary>
        /// Shares lastShowAdDateTime with interstitials, so a finished rewarded video also delays
        /// the next ad that passes IsAvailable.
        /// </summary>
        private void OnRewardedVideoAdFinished()
        {
            Debug.Log("[Ads Service] Rewarded Video Ad Finished.");
            this.lastShowAdDateTime = DateTime.Now;
            this.Request(AdType.RewardedVideo);

            if (this.RewardedVideoAdCallback != null)
                this.RewardedVideoAdCallback(AdResult.Finished);
        }

        private void OnRewardedVideoAdClosed()
        {
        }

        /// <summary>
        /// Reads only the IS_ANDROID_ADS_ENABLED config flag, whatever the current platform.
        /// </summary>
        private Boolean AdsEnableOsCheck()
        {
            return MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.IS_ANDROID_ADS_ENABLED);
        }

        #endregion

        #endregion

        public class RewardableVideoAdNotReadyException : Exception
        {
            public RewardableVideoAdNotReadyException() { }
        }
    }
}
