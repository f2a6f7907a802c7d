/*
 * Connects the in-game HUD view to the game services. OnInitialized subscribes to game state,
 * leaderboard, game start, coin, ping and back-button events. LoadView wires the view's button
 * clicks and its CanPoop/CanSplit predicates back to this controller. Game state changes, together
 * with the world state stored by OnGameStateChanged, decide whether Enable refreshes the HUD or
 * Disable shuts it down. The IsShowing flag, set by SetActive, decides whether the back button
 * asks to quit.
 */
using System;
using System.Linq;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Util;
using EatMe.Achievement;
using EatMe.Character;
using EatMe.GameState;
using EatMe.Popup;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.Skills;
using EatMe.Util;
using EatMe.FishCollection;
using UnityEngine;
using Debug = BranoVex.Util.Debug;
using EatMe.PingPong;

namespace EatMe.UI.Game
{
    public class GameController : SingletonController<GameController, IGameView>
    {
        /// <summary>
        /// Signal levels sent to the view, from 0 (none) to 4 (excellent), chosen by OnPingUpdated
        /// from round-trip time.
        /// </summary>
        private const int NoSignal = 0;
        private const int PoorSignal = 1;
        private const int FairSignal = 2;
        private const int GoodSignal = 3;
        private const int ExcellentSignal = 4;
        /// <summary>
        /// Defaults to 4 until UpdateMaxSplitAllowedCount copies the value from settings data.
        /// </summary>
        private int _maxSplitAllowed = 4;
        /// <summary>
        /// Set by UpdateSkillButton. It stays 0 until a player character exists.
        /// </summary>
        private int _minFoodForSkill;
        /// <summary>
        /// Stored by OnGameStateChanged and read by OnGameStateUpdated. The HUD is enabled only
        /// when it is STARTED.
        /// </summary>
        private WorldGameState worldGameState;
        private bool IsShowing = false;
        #region Singleton overrides

        protected override void OnInitialized()
        {
            base.OnInitialized();

            // The current state is applied before subscribing, so the controller starts in step
            // with a state that was already set.
            OnGameStateUpdated(Singleton<GameStateService>.Instance.CurrentState);
            Singleton<GameStateService>.Instance.OnGameStateUpdated += OnGameStateUpdated;

            Singleton<GameService>.Instance.OnGameLeaderboardUpdated += OnGameLeaderboardUpdated;
            Singleton<GameService>.Instance.OnGameStarted += OnGameStarted;
            Singleton<EatMe.GameData.PlayerGameDataService>.Instance.OnPlayerCoinUpdated += UpdateCoins;

            MonoSingleton<PingPongService>.Instance.TablePingUpdated += OnPingUpdated;
            MonoSingleton<ServiceBackButton>.Instance.OnAndroidBackButtonClickedEvent += OnAndroidBackClicked;
        }

        void OnAndroidBackClicked()
        {
            if (IsShowing)
            {
                MonoSingleton<ServiceBackButton>.Instance.OnRequestExit();
            }
        }

        protected override void LoadView()
        {
            base.LoadView();

            View.OnClickPoopEvent += OnClickPoop;
            View.OnClickSplitEvent += OnClickSplit;

            // These are predicates the view calls to decide whether the poop and split buttons may
            // act. They are not notifications.
            View.CanPoop += CanPoop;
            View.CanSplit += CanSplit;

            View.OnRequestTakeThumbnailEvent += OnRequestTakeThumbnail;
        }

        #endregion Singleton overrides

        #region Private Method

        protected void OnRequestDisconnectPopup(bool showPopup)
        {
            if (showPopup)
            {
                ShowDisconnectionGroup();
            }
            else
            {
                HideDisconnectionGroup();
            }
        }

        #endregion Private Method

        #region Public Methods

        public void OnGameStateChanged(WorldGameState worldGameState)
        {
            this.worldGameState = worldGameState;
        }

        public void UpdateMaxSplitAllowedCount()
        {
            // Called from Enable, so the limit is re-read each time the HUD is shown.
            _maxSplitAllowed = GameDataContainer.SettingsData.maxSplicCount;
            Debug.Log("==========>maxSplicCount " + _maxSplitAllowed);
        }

        public void UpdateEvolutionProgressBar(int foodCount)
        {
            View.UpdateEvolutionProgressBar(foodCount);
        }

        private void Disable()
        {
            Debug.Log("GameController.Disable");
            if (MonoSingleton<AnnouncmentService>.Instance != null)
            {
                MonoSingleton<AnnouncmentService>.Instance.OnGameOver();
            }
        }

        private void Enable()
        {
            Debug.Log("GameController.Enable");
            // Runs on every enable. It refreshes the split limit, closes any disconnection popup,
            // updates seaweed, sets the skill button and its food minimum, applies the button
            // layout and loads the selected fish into the evolution bar.
            UpdateMaxSplitAllowedCount();
            HideDisconnectionGroup();
            MonoSingleton<SeaWeed.SeaWeedSpawner>.Instance.UpdateSeaweedStates();

            UpdateSkillButton();
            UpdateControlUIType();
            UpdateEvolutionBarFishSetData();                     //selected fish
        }

        public void UpdateScore(int score)
        {
            // The second argument is true only when the FIRST_GAME config flag is false.
            View.UpdateScore(score, !MonoSingleton<Config.ConfigService>.Instance.GetConfigBool(Config.ConfigNames.FIRST_GAME));
        }

        public void UpdateCoins()
        {
            View.UpdateCoins((int)GameDataContainer.PlayerData.coin);
        }

        public void UpdateTimer(int time)
        {
            View.UpdateTimer(time);
            switch (Singleton<GameService>.Instance.GameType)
            {
                case Calleza.Enums.GameType.DEATH_MATCH:
                case Calleza.Enums.GameType.TOURNAMENT:
                    // In timed modes, every tick at 10 seconds or less plays the timer animation
                    // and the countdown sound and passes the time on to the continue screen. At 0
                    // both blocks run, so the continue screen gets the final tick and then closes.
                    if (time <= 10)
                    {
                        PlayTimerAnimation();
                        MonoSingleton<BranoVex.Audio.AudioService>.Instance.PlaySoundFx(Sound.CountDown, false);
                        Singleton<GameContinueController>.Instance.UpdateTimer(time);
                    }
                    if(time <= 0)
                    {
                        Singleton<GameContinueController>.Instance.HideGameContinue();
                    }
                    break;
                // Practice games only update the displayed time.
                case Calleza.Enums.GameType.PRACTICE:
                    break;
            }
        }

        public void ResetEvolutionProgressBar()
        {
            View.ResetEvolutionProgressBar();
        }

        public void ResetScore()
        {
            View.ResetScore();
        }

        public void EatFood(FoodType food)
        {
            // Only eating a fish is counted for announcements.
            if (food == FoodType.Fish)
            {
                MonoSingleton<AnnouncmentService>.Instance.AddFishCount();
            }
        }

        public void EatCoin(long eaterId, long coinId)
        {
            var character = MonoSingleton<CharacterManager>.Instance.GetCharacterController(eaterId);
            // Coins eaten by other players are ignored.
            if (character != null && character.IsMyPlayer)
            {
                var coin = CoinsSpawner.GetInstance().GetCoin(coinId);
                if (coin != null)
                {
                    MonoSingleton<AnnouncmentService>.Instance.EatCoin(coin.CoinType);
                    // The coin's world position is converted to screen coordinates through the
                    // game camera, so the flying animation starts where the coin was.
                    View.ShowCoinFlyingAnimation(coin.CoinType, MonoSingleton<CameraSystem.ControllerCamera>.Instance.GameCamera.WorldToScreenPoint(coin.transform.position));
                }
            }
        }

        public void LeaderboardPositionChanged(int prev, int curr)
        {
            MonoSingleton<AnnouncmentService>.Instance.OnLeaderboardPositionChanged(prev, curr);
        }

        public void StatusSkillButton(bool _enabled, float cooldown = 0.0f, float delay = 0.0f)
        {
            View.StatusSkillButton(_enabled, cooldown, delay);
        }

        public void SetToggleSkillStatus(bool _enabled)
        {
            View.SetToggleSkillStatus(_enabled);
        }

        public void SetActiveSkillStatus(bool _enabled)
        {
            View.SetActiveSkillStatus(_enabled);
        }

        public void SetEffectTimeSkillStatus(bool _enabled, float effectTimeInSec = 0.0f)
        {
            View.SetEffectTimeSkillStatus(_enabled, effectTimeInSec);
        }
        /// <summary>
        /// play the solar flare animation
        /// </summary>
        /// <param name="totalDuration">the total duration.includes the warning time and the red light time</param>
        public void PlaySolarFlareAnimation(float totalDuration)
        {
            View.PlaySolarFlareAnimation(totalDuration);
        }

        public void UpdateEvolutionnTooltip()
        {
            View.UpdateEvolutionnTooltip();
        }

        public AnnouncmentController[] GetAnnouncmentControllers()
        {
            return View.GetAnnouncmentControllers();
        }

        public void SetActive(bool flag)
        {
            // IsShowing is set before Enable or Disable runs, so the back-button handler reflects
            // the new visibility.
            IsShowing = flag;
            View.SetActive(flag);

            if (flag)
                Enable();
            else
                Disable();
        }

        private void PlayTimerAnimation()
        {
            View.PlayTimerAnimation();
        }
#endregion Public Methods

        #region Command Handler Methods

        private void OnClickPoop()
        {
            MonoSingleton<WorldService>.Instance.RequestEggPoop();
        }

        private void OnClickSplit()
        {
            MonoSingleton<WorldService>.Instance.RequestSplit();
        }

        private void ShowDisconnectionGroup()
        {
            MonoSingleton<PopupManager>.Instance.ShowDisconnectionPopup();
        }

        private void HideDisconnectionGroup()
        {
            PopupController<DisconnectPopupController>.Instance.Hide();
        }

        private bool CanSplit()
        {
            // A split needs a live player character and a request the world service accepts. After
            // that, all four checks below must pass. For example, with a limit of 4 and four
            // pieces already on the field, splitAllowed is false.
            if (MonoSingleton<CharacterManager>.Instance.MyCharacterController != null && MonoSingleton<WorldService>.Instance.IsValidSplitRequest())
            {
                var characters = MonoSingleton<CharacterManager>.Instance.GetAllSplitCharactersForOwner(MonoSingleton<CharacterManager>.Instance.MyCharacterController.OwnerId);
                var splitAllowed = characters.Count() < _maxSplitAllowed;
                // Food and shell are checked across all of the owner's split pieces. One piece
                // with enough food enables the split, while any shelled piece blocks it.
                var enoughFood = characters.Any(character => character.FoodEatenCount >= GameDataContainer.WorldData.SplitFoodRequired);
                var isSplitAllowed = !characters.Any(character => character.IsFishProtectingByShell);
                var itemNotInCoolDown = !View.IsSkillTimerRunning;
                
                if (splitAllowed && enoughFood && isSplitAllowed && itemNotInCoolDown)
                {
                    return true;
                }
            }
            return false;
        }

        private bool CanPoop()
        {
            // Poop also needs the view's cooldown to be over. Its food check uses the skill
            // minimum instead of the split requirement.
            if (MonoSingleton<CharacterManager>.Instance.MyCharacterController != null && !View.IsCoolingDown && MonoSingleton<WorldService>.Instance.IsValidPoopEggRequest())
            {
                var characters = MonoSingleton<CharacterManager>.Instance.GetAllSplitCharactersForOwner(MonoSingleton<CharacterManager>.Instance.MyCharacterController.OwnerId);
                var hasFoodRequirement = characters.Any(character => character.FoodEatenCount >= _minFoodForSkill);
                var isPoopAllowed = !characters.Any(character => character.IsFishProtectingByShell);
                if (hasFoodRequirement && isPoopAllowed)
                {
                    return true;
                }
            }
            return false;
        }

        private void UpdateSkillButton()
        {
            if (MonoSingleton<CharacterManager>.Instance.MyCharacterController != null)
            {
                View.UpdateSkillButton((FishType)MonoSingleton<CharacterManager>.Instance.MyCharacterController.FishId);
            }

            if (MonoSingleton<CharacterManager>.Instance.MyCharacterController != null)
            {
                _minFoodForSkill = Singleton<ServiceSkills>.Instance.GetMinRequirementForSkill(MonoSingleton<CharacterManager>.Instance.MyCharacterController.FishSkillType);
            }
        }

        private void UpdateControlUIType()
        {
            var isLeft = MonoSingleton<Config.ConfigService>.Instance.GetConfigEnum<ButtonPositionType>(EatMe.Config.ConfigNames.DEFAULT_BUTTON_POSITION) == ButtonPositionType.LEFT;
            View.UpdateControlUIType(isLeft);
        }

        private void UpdateEvolutionBarFishSetData()
        {
            // If no fish is selected yet, the handler subscribes for the selection event and fills
            // the bar later. The tooltip is updated either way.
            EatMe.FishCollection.FishSet selectedFish = Singleton<FishCollectionService>.Instance.GetSelectedFish();
            if (selectedFish == null)
            {
                Singleton<FishCollectionService>.Instance.OnSelectedFishEvent += UpdateEvolutionBarFishSetData;
            }
            else
            {
                View.UpdateEvolutionBarFishSetData(selectedFish);
            }

            UpdateEvolutionnTooltip();
        }

        private void UpdateEvolutionBarFishSetData(sbyte fishId, sbyte skinId)
        {
            // Unsubscribes first, so the handler runs only once per registration.
            Singleton<FishCollectionService>.Instance.OnSelectedFishEvent -= UpdateEvolutionBarFishSetData;
            View.UpdateEvolutionBarFishSetData(Singleton<FishCollectionService>.Instance.SelectedFishSet);
        }

        private void UpdateSkillButton(sbyte fishId, sbyte skinId)
        {
            Singleton<FishCollectionService>.Instance.OnSelectedFishEvent -= UpdateSkillButton;
            UpdateSkillButton();
        }

        private void OnRequestTakeThumbnail()
        {
            Singleton<EveryplayService>.Instance.TakeThumbnail();
        }

        #endregion Command Handler Methods
        #region Event Handler Methods

        private void OnGameStateUpdated(Calleza.Enums.GameState gameState)
        {
            // Movement input is active only in the TABLE state, whatever the world state is.
            Singleton<GameMovementController>.Instance.SetActive(gameState == Calleza.Enums.GameState.TABLE);

            // The HUD is enabled only in TABLE with the world STARTED. Any other combination
            // disables it and switches off all three skill indicators.
            if (gameState == Calleza.Enums.GameState.TABLE && worldGameState == WorldGameState.STARTED)
                Enable();
            else
            {
                // The screen is no longer shown, so the back button stops asking to quit the match.
                IsShowing = false;
                Disable();
                SetToggleSkillStatus(false);
                SetActiveSkillStatus(false);
                SetEffectTimeSkillStatus(false);
            }
        }

        private void OnGameLeaderboardUpdated(SM_WORLD_LEADERBOARD packet)
        {
            View.UpdateGameLeaderboard(packet);
        }

        private void OnGameStarted()
        {
            // The thumbnail is requested one second after the game starts.
            MonoSingleton<BranoVex.Util.TaskManager.UnityTaskManager>.Instance.StartWaitForSeconds(1.0f, OnRequestTakeThumbnail);
        }

        #endregion

        private void OnPingUpdated(int roundTripTime)
        {
            Debug.LogFormat("[Game] Round-Trip Time: {0}", roundTripTime);
            // The -1 starting value is always replaced by one of the branches below.
            int signal = -1;
            // Thresholds are inclusive and step by 200 ms. For example, 350 ms maps to GoodSignal
            // (3), and 801 ms or more maps to NoSignal.
            if (roundTripTime <= 200)
            {
                signal = ExcellentSignal;
            }
            else if (roundTripTime <= 400)
            {
                signal = GoodSignal;
            }
            else if (roundTripTime <= 600)
            {
                signal = FairSignal;
            }
            else if (roundTripTime <= 800)
            {
                signal = PoorSignal;
            }
            else
            {
                signal = NoSignal;
            }
            
            View.UpdateConnectionSingal(signal);
        }
    }
}
