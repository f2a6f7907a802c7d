/*
 * Drives the end-of-match results screen. ShowGameOver takes the server's match-end packet and
 * builds one PlayerResultStats per result row, in packet order. It then works out the local
 * player's reward (a fish bowl in a slot, coins or chest contents) and passes it all to the view.
 * In tournament games two flags, isShowGameOverReady and isTournamentLeaderboardReady, make
 * StartScreen run only after both the packet and the asynchronous rank lookup are done, whichever
 * finishes last. View button events go to claim-by-diamonds, claim-by-video or back-to-lobby
 * handlers, and successful claims, discards and continue requests end in OnBackToLobby, which
 * hides the screen through Disable.
 */
using EatMe.Achievement;
using EatMe.Analytics;
using EatMe.Config;
using EatMe.FishBowl;
using EatMe.GameData;
using EatMe.Leaderboard;
using EatMe.Scripts.GameData;
using EatMe.Shop;
using EatMe.UI.Game;
using EatMe.UI.Lobby_2_0;
using EatMe.Util;
using Facebook.Unity;
using Calleza.Enums;
using Calleza.Packets;
using SmartLocalization;
using System;
using System.Collections.Generic;
using System.Linq;
using EatMe.Scripts.Util;
using EatMe.FishCollection;
using BranoVex.Share;
using BranoVex.Audio;
using EatMe.Popup;
using EatMe.Ads;
using BranoVex.Util;
using EatMe;
using UnityEngine;
using Debug = BranoVex.Util.Debug;
namespace EatMe.GameOver
{
    public class GameOverController : SingletonController<GameOverController, GameOverView>
    {
		public static string bestKillKey = "BestKillCounts";
		public static string bestKillStreakKey = "BestKillStreakCounts";
		public static string bestSizeKey = "BestSize";
        public static string bestTournamentRank = "BestTournamentRank";
        public float gameScrore;

        private Canvas canvas;
        private List<PlayerResultStats> gameEndStats;
        /// <summary>
        /// Slot picked in ClaimRewardByVideo and held until the rewarded ad reports back; it is set
        /// to -1 only after a finished ad.
        /// </summary>
        private sbyte unlockSlotId;
        /// <summary>
        /// Slot whose bowl rarity decides, after a finished video, between force-unlocking and
        /// swapping.
        /// </summary>
        private const sbyte VideoFishBowlId = 4;
        /// <summary>
        /// Result positions the player reached outside the intro sequence; duplicates are kept here
        /// and only collapsed by Distinct when Disable reports the count.
        /// </summary>
        private readonly List<int> observedPositionSlotIds = new List<int>();
        /// <summary>
        /// Both flags are reset per packet; whichever of ShowGameOver or the tournament rank
        /// callback sets its flag last is the one that calls StartScreen.
        /// </summary>
        private bool isTournamentLeaderboardReady;
        private bool isShowGameOverReady;

        /// <summary>
        /// Coins from the last packet, used by OnBackToLobby to show the lobby balance first
        /// without them.
        /// </summary>
        private int coinReward;
        /// <summary>
        /// Chest contents from the last packet, expanded into popup rewards by ShowChestReward.
        /// </summary>
        private FishbowlContent[] chestRewardsContent;
        
        public bool IsShowing { get; private set; }
        public bool IsShowingSharePopup
        {
            get
            {
                return this.View.IsShowingSharePopup;
            }
        }

        public event Action OnShowGameOverEvent;
        public event Action OnClosedGameOverEvent;
        public event Action OnMatchOverAnimationCompletedEvent;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            View.OnMatchOverAnimationCompleted += OnMatchOverAnimationCompleted;
            View.OnClaimRewardByCurrency += ClaimRewardByCurrency;
            View.OnClaimRewardByVideo += ClaimRewardByVideo;
            View.OnRequetingProfile += RequestProfile;
            View.OnRequestContinueWithoutReward += OnBackToLobby;
            View.OnDiscardReward += OnBackToLobby;
            View.OnClaimRewardClickedEvent += OnBackToLobby;
            View.ShowChestRewardEvent += ShowChestReward;
            // Positions reached while the intro sequence plays are not counted as viewed by the
            // player.
            View.OnCurrentPositionChanged += (pos) =>
            {
                if(!View.IsPlayingIntroSequence)
                {
                    this.observedPositionSlotIds.Add(pos);
                }
            };
            View.OnLeveledUpAnimationEvent += OnRequestLeveledUpPopup;
            View.OnShareVideoClickedEvent += OnRequestShareVideo;
            View.OnShareImageClickedEvent += OnRequestShareImage;

            EveryplayService.Instance.OnThumbnailTextureReadyEvent += OnThumbnailTextureReady;
            ServiceBackButton.Instance.OnAndroidBackButtonClickedEvent += OnAndroidBackClicked;
            
            gameEndStats = new List<PlayerResultStats>();
            // Starts hidden; with the list still empty, this first Disable sends a viewed count of
            // 0 and raises OnClosedGameOverEvent.
            Disable();
        }

        private void OnRequestLeveledUpPopup(int level)
        {
            // The selected fish set's level-up popup is shown, and the view's experience animation
            // resumes through the callback passed to Show.
            FishSetLeveledUpPopupController.Instance.Show(EatMe.FishCollection.FishCollectionService.Instance.SelectedFishSet, level, () => 
            {
                View.ResumeExpAnimation();
            });
        }
        
        public void Enable()
        {
            IsShowing = true;

            GameController.Instance.ResetEvolutionProgressBar();
            GameContinueController.Instance.HideGameContinue();
			Scripts.Util.MonoSingleton<BranoVex.Audio.AudioService>.Instance.StopLoopSound(Sound.AmbientWave);
            View.ShowGameOver(true);

            // Counts a played game each time the screen is shown, so a second Enable for the same
            // match counts again.
            PlayerGameDataService.Instance.AddGamePlayedCount();
            
            if(OnShowGameOverEvent != null)
                OnShowGameOverEvent();
        }

        public void Disable()
        {
            IsShowing = false;
            View.ShowGameOver(false);

            // Reports distinct positions, e.g. observed slots 2, 3, 2, 5 send 3, then the list is
            // emptied for the next match.
            AnalyticsService.Instance.SendClientEventWithFloatValue(ClientAnalyticEvent.GAME_RESULTS_PLAYERS_VIEWED_COUNT, observedPositionSlotIds.Distinct().Count());
            observedPositionSlotIds.Clear();

            if(OnClosedGameOverEvent != null)
                OnClosedGameOverEvent();
        }

        public void ShowChestReward()
        {
            // Every chest is expanded at CLAN_TANK rarity whatever its content, and all rewards
            // are merged into one popup.
            FishBowlRarity finalRarity = FishBowlRarity.CLAN_TANK;

            List<FishBowlRewardData> rewardDatas = new List<FishBowlRewardData>();

            foreach(var chestReward in this.chestRewardsContent)
            {
                rewardDatas.AddRange(FishBowlService.Instance.GenerateFishBowlRewardData(chestReward.rewards, finalRarity));
            }
            
            // The view learns that the chest popup closed through this event.
            FishBowlRewardPopupController.Instance.OnFishBowlRewardPopupCloseEvent += View.OnChestRewardPopupClosed;
            FishBowlRewardPopupController.Instance.Apply(rewardDatas.ToArray(), finalRarity, -1);
            FishBowlRewardPopupController.Instance.Show();
        }

        public void ShowGameOver(SM_DEATH_MATCH_END packet)
        {
            // Kept so ShowChestReward can expand the same contents later; an empty array means no
            // chest.
            this.chestRewardsContent = packet.content;
            
            View.HasChestReward = packet.content.Length > 0;
            this.coinReward = packet.coinReward;
            
            if(View.HasChestReward)
            {
                View.ShowChestIconRewards(packet.content.Length);
            }
            
            // Cleared before SetupMyPlayerStats may start a rank request, so a late callback from
            // an earlier match cannot find the flags already set.
            isShowGameOverReady = false;
            isTournamentLeaderboardReady = false;

            var results = packet.result;

            gameEndStats.Clear();

            // A tournament game is one where the packet's trophies differ from its regular
            // trophies, e.g. 120 and 120 is a normal game and the screen starts at the end of this
            // method.
            bool isTournamentGame = packet.regularTrophies != packet.trophies;

            View.SetVideoButton(Scripts.Util.MonoSingleton<AdsService>.Instance.IsRewardedVideoAdReady);
            
            for(int i = 0; i < results.Length; i++)
            {
                // Rank is the array index plus one, so the packet's result order sets the
                // displayed positions.
                PlayerResultStats stats = new PlayerResultStats(i + 1, results[i], Scripts.Util.MonoSingleton<WorldService>.Instance.FishExp);
                if(stats.IsMyPlayer)
                {
                    SetupMyPlayerStats(packet, stats, isTournamentGame);
                }

                this.gameEndStats.Add(stats);
            }
            
            this.View.GenerateResults(this.gameEndStats);

            FishBowlRarity? fishBowlRarity = null;
            sbyte regionId = -1;
            bool canUnlockByWatchingVideo = false;
            // A slot of -1 means no bowl was rewarded and the coin reward is reported instead.
            if (packet.rewardedFishBlowSlot != -1)
            {
                fishBowlRarity = FishBowlService.Instance.GetBowlRarityForSlot(packet.rewardedFishBlowSlot);

                FishBowl.FishBowl fishBowl = FishBowlService.Instance.GetFishBowl(packet.rewardedFishBlowSlot);
                regionId = GameDataContainer.FindRegionIdOfFishBowl(fishBowl.Template.templateId);
                Debug.LogFormat("Fish bowl Rarity: {0}, Region ID: {1}", fishBowlRarity, regionId);

                // Slots above 3 or below 0 count as swapping; the analytic label joins rarity and
                // flag, e.g. "EPICTrue".
                bool swapping = packet.rewardedFishBlowSlot > 3 || packet.rewardedFishBlowSlot < 0;
                AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.GAME_RESULT_REWARDED_FISH_BOWL, fishBowlRarity + swapping.ToString());
                
                // Video unlock is offered only with no coin reward, a bowl that allows it and a
                // rewarded ad ready to play.
                canUnlockByWatchingVideo = packet.coinReward == 0 && fishBowl.CanUnlockedByVideo && Scripts.Util.MonoSingleton<AdsService>.Instance.IsRewardedVideoAdReady;
            }
            else
            {
                AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.GAME_RESULT_REWARDED_COIN, packet.coinReward);
            }

            // Cost stays 0 when no bowl was rewarded.
            int unlockCost = packet.rewardedFishBlowSlot != -1 ? FishBowlService.Instance.GetCostToForceOpen(packet.rewardedFishBlowSlot) : 0;
            // Only checked for slot 4; true when GetLowestRaritySlotIdFromReward returns a slot id
            // rather than -1.
            bool everyFishBowlSlotFull = packet.rewardedFishBlowSlot == 4 ? FishBowlService.Instance.GetLowestRaritySlotIdFromReward() > -1 : false;
            
            // Remaining views, e.g. a limit of 5 with 2 watched gives 3; it goes negative if more
            // were watched than the limit.
            int watchVideosLeft = Scripts.Util.MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.WATCH_VIDEO_LIMIT) - packet.videoWatchedCount;
            View.UpdatePlayerStats(fishBowlRarity, regionId, packet.rewardedFishBlowSlot, packet.coinReward, unlockCost, canUnlockByWatchingVideo, everyFishBowlSlotFull, watchVideosLeft);
          
            isShowGameOverReady = true;
            // Normal games start at once; tournament games start here only if the rank callback
            // already ran.
            if(isTournamentGame == false || isTournamentLeaderboardReady == true)
            {
                View.StartScreen();
            }
        }

        /// <summary>
        /// Runs only for the local player's row; in tournament games it starts the rank request
        /// whose callback may start the screen.
        /// </summary>
        private void SetupMyPlayerStats(SM_DEATH_MATCH_END packet, PlayerResultStats stats, bool isTournamentGame)
        {
            if(isTournamentGame)
            {
                // Rank stored before this game, default -1; int.Parse throws if the stored pref is
                // not a number.
                int rankBeforeGame = int.Parse(Scripts.Util.MonoSingleton<ConfigService>.Instance.GetPlayerPref(ConfigNames.TOURNAMENT_LAST_RANKING, -1));

                DeathMatchEndEntry playerRank = packet.result.FirstOrDefault(r => r.ownerId == stats.PlayerId);
                LeaderboardService.Instance.RequestTournamentRankByTrophies(playerRank.trophies, (currentPlayerPosition) =>
                {
                    LeaderboardService.Instance.UpdatePlayerTournamentRankByTrophies(playerRank.trophies);
					// Rank change is old minus new position, e.g. 10 before and 7 now gives 3
					// places up.
					stats.UpdateRankUpInfo(playerRank.trophies, rankBeforeGame - currentPlayerPosition);
                    isTournamentLeaderboardReady = true;

                    if(isShowGameOverReady)
                    {
                        View.StartScreen();
                    }
                });
            }

            // Experience parts are passed in the order evolution, food, kills, kill streaks, and
            // are set right away, before any tournament callback.
            stats.InitExpData(new float[]
            {
                packet.evoExp,
                packet.foodExp,
                packet.killsExp,
                packet.killStreaksExp,
            });
        }

        private void OnMatchOverAnimationCompleted()
        {
            // The match world is cleared only once the view's match-over animation has finished.
            Scripts.Util.MonoSingleton<WorldService>.Instance.ClearGame(false);

            if(OnMatchOverAnimationCompletedEvent != null)
                OnMatchOverAnimationCompletedEvent();

            // Video sharing is enabled only if a recording exists at this point.
            View.UpdateShareVideoEnable(EveryplayService.Instance.HasVideoRecorded);
        }

        /// <summary>
        /// Shared exit of the results screen: resets achievement counters, switches to lobby music,
        /// hides this screen, returns the world to the lobby and shows an interstitial ad when one
        /// is available.
        /// </summary>
        private void OnBackToLobby()
        {
            Debug.Log("BACK TO LOBBY");

            Scripts.Util.MonoSingleton<AchievementService>.Instance.ResetCounters();
            Scripts.Util.MonoSingleton<BranoVex.Audio.AudioService>.Instance.PlaySoundBGLoop(Sound.Lobby);
            Disable();
            Scripts.Util.MonoSingleton<WorldService>.Instance.BackToLobby();

            if (Scripts.Util.MonoSingleton<AdsService>.Instance.IsAvailable)
            {
                Scripts.Util.MonoSingleton<AdsService>.Instance.Show(AdType.Interstitial);
            }

            // Sends the balance without this match's coins and then the full balance, e.g. 500
            // coins with a 50 reward sends 450 then 500.
            LobbyController.Instance.UpdatePlayerCoin(GameDataContainer.PlayerData.coin - coinReward);
            LobbyController.Instance.UpdatePlayerCoin(GameDataContainer.PlayerData.coin);
        }

        public void ShareImage()
        {
			// Capture waits for the end of the frame so ReadPixels copies the fully rendered
			// screen.
			Scripts.Util.MonoSingleton<BranoVex.Util.TaskManager.UnityTaskManager>.Instance.StartWaitForEndOfFrame(StartShareImage);
        }

        private void StartShareImage()
        {
            // Full-screen RGB24 texture without mipmaps; Apply must run before EncodeToPNG so the
            // read pixels are included.
            Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
            tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
            tex.Apply();

            // Shares the PNG bytes with a fixed caption, then logs the share.
            Share.ShareImage(tex.EncodeToPNG(), "Come play and eat me! https://share.example/game");
            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.SHARE_RESULTS_SCREEN);
        }

        /// <summary>
        /// Unlocks the slot with diamonds when the player has enough and leaves to the lobby;
        /// otherwise shows a not-enough-diamonds message whose button leads to the shell shop.
        /// </summary>
        private void ClaimRewardByCurrency(sbyte slotId)
        {
            int unlockCost = FishBowlService.Instance.GetCostToForceOpen(slotId);
            if (PlayerGameDataService.Instance.EnoughPremiumCurrency(unlockCost))
            {
                ServiceGameOver.Instance.UnlockFishBowlForceFully(slotId, false);
                AnalyticsService.Instance.SendClientEventWithFloatValue(ClientAnalyticEvent.GAME_RESULT_OPEN_FISHBOWL_BY_CURRENCY, unlockCost);
                OnBackToLobby();
            }
            else
            {
                string title = String.Format(LanguageManager.Instance.GetTextValue("NotEnoughTitle"), LanguageManager.Instance.GetTextValue(CurrencyType.DIAMOND.ToString()));
                string msg = String.Format(LanguageManager.Instance.GetTextValue("NotEnoughMsg"), LanguageManager.Instance.GetTextValue(CurrencyType.DIAMOND.ToString()));
                // On WebGL the button reads Ok instead of Shop, but it still calls
                // ShowBuyShellPopup, which does nothing where the shop is unsupported.
                string confirmButton = Application.platform == RuntimePlatform.WebGLPlayer ? LanguageManager.Instance.GetTextValue("Button_Ok") : LanguageManager.Instance.GetTextValue("Shop");
                GenericPopupController.Instance.ShowMessage(title, msg, confirmButton, () => { ShowBuyShellPopup(); });
            }

        }

        private void ShowBuyShellPopup()
        {
            if (ShopService.IsShopSupported)
            {
                Scripts.Util.MonoSingleton<PopupManager>.Instance.Open<ShellPurchasePopupController>();
                ShellPurchasePopupController.Instance.ShowShellPurchase();
            }
        }

        /// <summary>
        /// Remembers the slot and plays a rewarded ad; the unlock happens in
        /// OnRewardedVideoAdsCallback.
        /// </summary>
        private void ClaimRewardByVideo(sbyte slotId)
        {
            Debug.Log("trying to unlock bowl by watching ad:" + slotId);
            unlockSlotId = slotId;
            AdsService.Instance.Show(AdType.RewardedVideo);
            // Subscribes on each attempt after removing any earlier subscription, so only one is
            // active per ad.
            Scripts.Util.MonoSingleton<EatMe.Ads.AdsService>.Instance.RewardedVideoAdCallback -= OnRewardedVideoAdsCallback;
            Scripts.Util.MonoSingleton<EatMe.Ads.AdsService>.Instance.RewardedVideoAdCallback += OnRewardedVideoAdsCallback;
            AnalyticsService.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.GAME_RESULT_OPEN_FISHBOWL_BY_VIDEO);
        }

        private void RequestProfile(long id)
        {
            ServiceGameOver.Instance.RequestProfile(id);
        }

        private void OnRewardedVideoAdsCallback(AdResult result)
        {
            // Removed first so each subscription handles one ad result only.
            Scripts.Util.MonoSingleton<EatMe.Ads.AdsService>.Instance.RewardedVideoAdCallback -= OnRewardedVideoAdsCallback;

            switch (result)
            {
                // Failed or skipped ads leave the screen open and keep unlockSlotId for another
                // try.
                case AdResult.Failed:
                    break;

                case AdResult.Skipped:
                    break;

                case AdResult.Finished:
                    Debug.Log("on video ad completed ");
                    // A COMMON bowl in slot 4 means the remembered slot is force-unlocked with the
                    // video flag; otherwise the bowl swaps into the lowest-rarity slot, its int id
                    // cast to sbyte.
                    if(FishBowlService.Instance.GetBowlRarityForSlot(VideoFishBowlId) == FishBowlRarity.COMMON)
                    {
                        ServiceGameOver.Instance.UnlockFishBowlForceFully(unlockSlotId, true);
                    }
                    else
                    {
                        ServiceGameOver.Instance.SwapFishBowl((sbyte)FishBowlService.Instance.GetLowestRaritySlotIdFromReward());
                    }
                    unlockSlotId = -1;
                    OnBackToLobby();
                    break;
            }

        }

        private void OnThumbnailTextureReady(Texture2D tex)
        {
            View.UpdateShareImage(tex);
        }

        private void OnRequestShareVideo()
        {
            EveryplayService.Instance.ShareVideo();
        }

        private void OnRequestShareImage()
        {
            Debug.Log("Share Image");
            EveryplayService.Instance.ShareImage(false);
        }

        /// <summary>
        /// Does nothing while the screen is hidden; otherwise closes the share popup if open, else
        /// asks for exit.
        /// </summary>
        private void OnAndroidBackClicked()
        {

            if (IsShowing == true) //this handles the general case
            {
                if (IsShowingSharePopup == true)
                {
                    //this handles: android back button on Game End Popup 
                    View.OnAndroidBackClicked();
                }
                else
                {
                    //this handles: android back button during Game End animation 
                    ServiceBackButton.Instance.OnRequestExit();
                }
            }
        }
    }
}
