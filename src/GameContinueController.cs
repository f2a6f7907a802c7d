/*
 * Runs the continue screen that appears after the player's fish dies, with GameContinueView as its
 * view. OnInitialized hides the view and subscribes to the view's four button events, to
 * game-state changes and to player spawns. OnShowGameContinue waits until loading finishes and
 * then picks a layout by game type. In deathmatch or tournament with more than 10 match seconds
 * left, it offers a paid respawn and starts a countdown that requests a respawn at zero. The
 * countdown runs on the shared UnityTaskManager, and countDownTask holds its handle so the button
 * handlers and OnGameOver can stop it through CancelPendingTimeoutTask.
 */
using Calleza.Enums;
using System.Collections;
using UnityEngine;
using EatMe.Ads;
using BranoVex.Util;
using EatMe.Config;
using EatMe.Character;
using EatMe.GameData;
using EatMe.Scripts.GameData;
using EatMe.UI.Game;
using EatMe.Analytics;
using EatMe.Scripts.Util;
using EatMe.Util;
using EatMe.GameState;
using EatMe.FishCollection;

public class GameContinueController : SingletonController<GameContinueController, GameContinueView>
{
    /// <summary>
    /// Seconds left on the respawn countdown; ResetTimer sets it and Countdown lowers it each
    /// frame.
    /// </summary>
    private float respawnTime = 0;
    /// <summary>
    /// Handle of the countdown coroutine, which runs on UnityTaskManager rather than on this
    /// object, so it must be stopped through that manager.
    /// </summary>
    private Coroutine countDownTask;
    /// <summary>
    /// True while showing is put off until loading ends; IsShowing treats this pending state as
    /// showing.
    /// </summary>
    protected bool isWaitForLoading;
    private bool isShowedContinueAdv;
    
    public bool IsShowing
    {
        get { return View.IsShowing || isWaitForLoading; }
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();
        // Starts with the screen closed before any events can open it.
        HideGameContinue();

        View.OnRespawnNowClickedEvent += OnResapwnNowClicked;
        View.ShareButtonClicked += OnShareButtonClicked;
        View.PlayAgainButtonClicked += OnPlayAgainButtonClicked;
        View.BackButtonClicked += OnBackButtonClicked;

        Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateChange;
        // Closes the screen when the player's fish spawns again, for example after a timeout
        // respawn or a paid revive.
        MonoSingleton<CharacterManager>.Instance.OnSpawnPlayerFish += HideGameContinue;
    }

    public void ShowGameContinue()
    {
        OnShowGameContinue();
    }

    void OnInterstitialAdCallback(AdResult result)
    {
        // Unsubscribes before showing so one ad result opens the screen once, whatever the result
        // is.
        MonoSingleton<AdsService>.Instance.InterstitialAdCallback -= OnInterstitialAdCallback;
        OnShowGameContinue();
    }

    public void OnShowGameContinue()
    {
        // While loading, the method subscribes itself to the loading-finished event and runs again
        // when loading ends.
        if (Singleton<LoadingController>.Instance.isLoading)
        {
            isWaitForLoading = true;
            Singleton<LoadingController>.Instance.OnLoadingFinishedEvent += OnShowGameContinue;
        }
        else
        {
            // On that second run, removes the handler so later loads don't reopen the screen.
            if (isWaitForLoading)
            {
                isWaitForLoading = false;
                Singleton<LoadingController>.Instance.OnLoadingFinishedEvent -= OnShowGameContinue;
            }

            switch (Singleton<GameService>.Instance.GameType)
            {
                case GameType.DEATH_MATCH:
                case GameType.TOURNAMENT:
                    // With 11 seconds left the respawn offer appears; with 1 to 10 seconds the
                    // view opens without it; with 0 nothing is shown.
                    if (MonoSingleton<TimerMode>.Instance.RemainingSec > 10)
                    {
                        bool hasEnoughCoin = GameDataContainer.PlayerData.coin >= GameDataContainer.ContinueCostCoin;
                        ResetTimer();
                        // The respawn section opens only when the player has no character
                        // controller, but cost, time and countdown are still set either way.
                        if (MonoSingleton<CharacterManager>.Instance.MyCharacterController == null)
                        {
                            View.Show(true, true);
                        }
                        View.SetRespawnNowCost(GameDataContainer.ContinueCostCoin, hasEnoughCoin);
                        View.SetRespawnTime(respawnTime);
                        // Stops any earlier countdown so only one coroutine lowers respawnTime.
                        CancelPendingTimeoutTask();
                        countDownTask = MonoSingleton<BranoVex.Util.TaskManager.UnityTaskManager>.Instance.StartCoroutine(Countdown());

                        Singleton<AnalyticsService>.Instance.SendClientEventWithFloatValue(Calleza.Enums.ClientAnalyticEvent.GAME_CONTINUE_INFO, hasEnoughCoin, GameDataContainer.ContinueCostCoin);
                    }
                    else if (MonoSingleton<TimerMode>.Instance.RemainingSec > 0)
                    {
                        View.Show(true);
                    }
                    break;
                case GameType.PRACTICE:
                    // Practice mode has no countdown or cost and only opens the respawn section
                    // when the player has no character.
                    if (MonoSingleton<CharacterManager>.Instance.MyCharacterController == null)
                    {
                        View.Show(true, true);
                    }
                    break;
            }
        }
    }

    public void UpdateSurvivalTime(int time)
    {
        View.SetSurvivalTime(time);
    }

    public void UpdateRank(short rank)
    {
        View.SetRank(rank);
    }

    public void UpdateKills(short kills)
    {
        View.SetKills(kills);
    }

    public void SetGameType(GameType type)
    {
        View.Reform(type);
    }

    void ResetTimer()
    {
        // Configured seconds times the world's multiplier, for example 10 × 1.5 gives 15 seconds.
        respawnTime = MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.CONTINUE_COUNTDOWN_SEC) * MonoSingleton<WorldService>.Instance.RespawnTimeMultiplier;
    }

    IEnumerator Countdown()
    {
        // A time of zero or less skips the loop, so no timeout respawn is requested.
        bool keepCountDown = respawnTime > 0;
        while (keepCountDown)
        {
            // Waits one frame before the first decrement, because OnShowGameContinue has already
            // shown the starting time.
            yield return null;
            respawnTime -= Time.deltaTime;
            View.SetRespawnTime(respawnTime);
            keepCountDown = respawnTime > 0;
            // At zero, a respawn is requested only if the match has at least 10 seconds left;
            // otherwise the coroutine just ends.
            if (!keepCountDown && MonoSingleton<TimerMode>.Instance.RemainingSec >= 10) {
                BranoVex.Util.Debug.Log("!!!!! OnResapwnTimeup !!!!!");
                OnResapwnTimeup();
            }
        }
    }

    public void HideGameContinue()
    {
        View.Show(false);
    }

    void OnResapwnTimeup()
    {
        // Drops the countdown handle before requesting the respawn.
        CancelPendingTimeoutTask();
        Singleton<GameService>.Instance.RequestRespawn();
    }

    void OnResapwnNowClicked()
    {
        // Stops the countdown so a timeout respawn can't follow the paid revive.
        CancelPendingTimeoutTask();
        Singleton<GameService>.Instance.RequestRevive();

        // Records the revive cost in analytics and counts it as a paid respawn for this session.
        Singleton<AnalyticsService>.Instance.SendClientEventWithFloatValue(ClientAnalyticEvent.PAID_FOR_RESPAWN, GameDataContainer.ContinueCostCoin);
        Singleton<AnalyticsService>.Instance.LogDecreaseCoins(GameDataContainer.ContinueCostCoin, BranoVex.InAppPurchase.AcquireItemSource.PAY_FOR_RESPAWN.ToString(), "DEFAULT");
        Singleton<GameSessionAnalyticsService>.Instance.PaidRespawnCount++;
    }

    void OnShareButtonClicked()
    {
        Singleton<EveryplayService>.Instance.TakeThumbnail();
        // The handler removes itself, so each click leads to one share.
        Singleton<EveryplayService>.Instance.OnThumbnailTextureReadyEvent += OnThumbnailTextureReady;
    }

    public void OnThumbnailTextureReady(Texture2D texture)
    {
        Singleton<EveryplayService>.Instance.OnThumbnailTextureReadyEvent -= OnThumbnailTextureReady;
        Singleton<EveryplayService>.Instance.ShareImage(false);
    }

    void OnPlayAgainButtonClicked()
    {
        CancelPendingTimeoutTask();
        Singleton<GameController>.Instance.ResetEvolutionProgressBar();
        Singleton<GameService>.Instance.RequestRespawn();
        // Stores the current render frame as the start point of the new survival run.
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.SURVIVAL_START_FRAME, MonoSingleton<WorldService>.Instance.CurrentRenderFrame);
    }

    void OnBackButtonClicked()
    {
        // Leaving stops the countdown, asks the game service to quit, switches to lobby music,
        // returns to the lobby, clears the game, resets the progress bar and hides the screen.
        CancelPendingTimeoutTask();
        Singleton<GameService>.Instance.RequestQuit();
        MonoSingleton<BranoVex.Audio.AudioService>.Instance.PlaySoundBGLoop(Sound.Lobby);
        MonoSingleton<WorldService>.Instance.BackToLobby();
        MonoSingleton<WorldService>.Instance.ClearGame(false);
        Singleton<GameController>.Instance.ResetEvolutionProgressBar();
        HideGameContinue();
    }

    void OnGameStateChange(GameState state)
    {
        // Any move to the lobby closes the screen.
        if (state == GameState.LOBBY) 
        {
            HideGameContinue();
        }
    }
    
    private void CancelPendingTimeoutTask()
    {
        // Does nothing when no countdown runs, so callers can call it without checking.
        if (countDownTask != null)
        {
            MonoSingleton<BranoVex.Util.TaskManager.UnityTaskManager>.Instance.StopCoroutine(countDownTask);
            countDownTask = null;
        }
    }

    public void OnGameOver()
    {
        CancelPendingTimeoutTask();
    }

    public void UpdateTimer(int time)
    {
        // Sends timer ticks only while the view is active.
        if (View.isActiveAndEnabled)
        {
            View.UpdateTimer(time);
        }
    }
}
