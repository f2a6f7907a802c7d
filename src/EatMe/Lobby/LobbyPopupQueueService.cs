/*
 * Shows the lobby's daily popups at most once per calendar day, and only after the lobby tutorial
 * is done. It listens for game-state changes from GameStateService. On entering LOBBY it checks
 * the stored last-shown time, and if a loading screen is up it waits until loading finishes.
 * Showing queues the daily reward prompt when enough games have been played, then records the
 * current time in PlayerPrefs, so later lobby entries that day do nothing.
 */
namespace EatMe.Lobby
{
    using EatMe.Config;
    using EatMe.DailyReward;
    public class LobbyPopupQueueService : BranoVex.Util.Singleton<LobbyPopupQueueService>
    {
        private const string LAST_SHOWN_POPUP_TIME_KEY = "LAST_SHOWN_LOBBY_POPUPS";
        /// <summary>
        /// Local time of the last popup round; only its date is compared.
        /// </summary>
        private System.DateTime lastShownPopupsTime;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            BranoVex.Util.Singleton<EatMe.GameState.GameStateService>.Instance.OnGameStateUpdated += OnGameStateChanged;
            LoadLastShownPopupsTime();
        }


        private void LoadLastShownPopupsTime()
        {
            // With no stored value the default is DateTime.MinValue's ticks, whose date is never
            // today, so a first run passes the daily check.
            var previousDateTimeTickStr = UnityEngine.PlayerPrefs.GetString(LAST_SHOWN_POPUP_TIME_KEY, System.DateTime.MinValue.Ticks.ToString());
            this.lastShownPopupsTime = new System.DateTime(long.Parse(previousDateTimeTickStr));
        }

        private void UpdateLastShownPopupsTime()
        {
            this.lastShownPopupsTime = System.DateTime.Now;
            UnityEngine.PlayerPrefs.SetString(LAST_SHOWN_POPUP_TIME_KEY, this.lastShownPopupsTime.Ticks.ToString());
        }

        private void OnGameStateChanged(Calleza.Enums.GameState newGameState)
        {
            if(newGameState != Calleza.Enums.GameState.LOBBY || !this.CanShowLobbyPopups())
            {
                return;
            }

            if(BranoVex.Util.Singleton<LoadingController>.Instance.isLoading)
            {
                System.Action onCompleted = null;
                // The handler removes itself after its first run, so the popups show once for this
                // loading pass; it is declared before assignment so the lambda can refer to
                // itself.
                onCompleted = () =>
                {
                    this.ShowLobbyPopups();
                    BranoVex.Util.Singleton<LoadingController>.Instance.OnLoadingFinishedEvent -= onCompleted;
                };

                BranoVex.Util.Singleton<LoadingController>.Instance.OnLoadingFinishedEvent += onCompleted;
                return;
            }

            this.ShowLobbyPopups();
        }

        private bool CanShowLobbyPopups()
        {
            return BranoVex.Util.Singleton<EatMe.Tutorial.TutorialStateService>.Instance.IsLobbyTutorialCompleted
                    && this.lastShownPopupsTime.Date != System.DateTime.Today.Date;
        }

        private void ShowLobbyPopups()
        {
            // Checked again because this may run later, once loading has finished.
            if(!BranoVex.Util.Singleton<EatMe.Tutorial.TutorialStateService>.Instance.IsLobbyTutorialCompleted)
            {
                return;
            }

            // Example: with 3 games played and a threshold of 5, no daily reward is queued, yet
            // the time below is still recorded, so the day counts as shown.
            if(BranoVex.Util.Singleton<EatMe.GameData.PlayerGameDataService>.Instance.GamePlayedCount >=
                        EatMe.Scripts.Util.MonoSingleton<ConfigService>.Instance
                        .GetConfigInt(ConfigNames.BATTLE_COUNT_TO_UNLOCK_DAILYREWARD))
            {
                BranoVex.Util.Singleton<DailyRewardService>.Instance.TryQueueToPromptPopup();
            }

            this.UpdateLastShownPopupsTime();
        }
    }
}
