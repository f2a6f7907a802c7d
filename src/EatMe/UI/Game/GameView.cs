/*
 * Drives the in-game HUD and the pre-game waiting screen. GameView shows score, coins, timer,
 * evolution bar, leaderboard and signal, and it raises split and skill click events. It polls the
 * CanSplit and CanPoop predicates each frame to enable those buttons. Skill state arrives through
 * the status setters, which drive the effect views and a cooldown coroutine whose handle backs
 * IsCoolingDown. Awake ends with SetActive(false), so the HUD starts hidden. GameWaitingController
 * passes join packets to GameWaitingView only while shown, and the view queues the names and
 * announces them one at a time.
 */
using EatMe.Achievement;
using EatMe.Character;
using EatMe.FishCollection;
using EatMe.GameState;
using EatMe.Scripts.Util;
using EatMe.Skills;
using EatMe.UI.Game;
using Calleza.Enums;
using Calleza.Packets;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using SmartLocalization;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using UnityEngine.Events;
using UnityEngine.UI;

namespace EatMe.UI.Game
{
    public class GameView : MonoBehaviour, IGameView, IView
    {
        public Text Score;
        public TextMeshProUGUI CoinsCount;
        public TextMeshProUGUI TimerText;
        public Button ButtonSplit;
        public Button ButtonPoop;
        public Image ButtonSkillImage, ButtonSplitImage;
        public CanvasGroup NewHighscore;

        public ControllerCoinFly CoinFlyPrefab;
        public Transform CoinFlyAnimationDestination;
        public RectTransform SplitButtonHolderLeft, SkillButtonHolderLeft;
        public RectTransform SplitButtonHolderRight, SkillButtonHolderRight;

        public AEvolutionProgressBarView evolutionBarView;

        public SkillButtonEffectTimeView effectTimeView;

        public CanvasGroup canvasGroup;

        public GameLeaderboardView leaderboardView;

        public Image ConnectionSignalImage;
        public Sprite[] ConnectionSignalStrengthIcons;
        /// <summary>
        /// Set when StatusSkillButton(false) starts a cooldown and cleared by
        /// StatusSkillButton(true), which the cooldown itself calls when it ends. IsCoolingDown
        /// reads it.
        /// </summary>
        private Coroutine cooldownCoroutine = null;
        public Image cooldownImage;

        private DigitAnimation CoinCountAnimation;
        private Vector3 localScaleTimeText;
        /// <summary>
        /// Flipped after every coin, so consecutive flying coins alternate path direction.
        /// </summary>
        private bool coinAnimPathDirection = true;

        private ToggleSkillButtonEffect toggleSkillEffect;
        private ActiveSkillButtonEffect activeSkillEffect;
        private EffectSolarFlare _effectSolarFlare;

        private RectTransform poopButtonRect;
        private RectTransform splitButtonRect;
        /// <summary>
        /// Holds the pending removal of the solar-flare effect. It is cancelled when a new flare
        /// starts or the HUD is disabled, so an earlier timer cannot remove a newer flare.
        /// </summary>
        private Task solarFlareRemoveTask;

        private int currentScore = 0;
        private int highScore = 0;
        private const string TIMER_FORMAT = "{0:00}:{1:00}";

        /// <summary>
        /// Holds the last coin total seen by UpdateCoins. While it is 0, no gain is reported.
        /// </summary>
        private long previousCoinCount = 0;
        private long currentCoinValue = 0;

        public event Action OnClickSplitEvent;
        public event Action OnClickPoopEvent;
        /// <summary>
        /// These are Func&lt;bool&gt; events. Invoking one with several subscribers returns only
        /// the last subscriber's result, and the button updates treat a null event as false.
        /// </summary>
        public event Func<bool> CanSplit;
        public event Func<bool> CanPoop;
        public event System.Action OnRequestTakeThumbnailEvent;

        public bool IsSkillTimerRunning
        {
            get
            {
                return effectTimeView.IsSkillTimerRunning;
            }
        }

        public bool IsCoolingDown
        {
            get
            {
                return cooldownCoroutine != null;
            }
        }

        /// <summary>
        /// Compares with the value loaded from PlayerPrefs in Enable; before that it is 0.
        /// </summary>
        private bool isNewScore
        {
            get
            {
                return currentScore > highScore;
            }
        }

        private void Awake()
        {
            // On WebGL the buttons are display-only: they are made non-interactable, moved to
            // fixed spots and given key hints. Update reads mouse button 0 and Space instead of
            // click listeners.
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                ButtonPoop.interactable = false;
                ButtonSplit.interactable = false;

                ButtonPoop.GetComponent<RectTransform>().anchoredPosition = new Vector2(-50f, 15f);
                ButtonSplit.GetComponent<RectTransform>().anchoredPosition = new Vector2(190f, 90f);

                // Transform.Find looks up direct children by these exact names. If one is missing
                // it returns null and the gameObject access throws.
                ButtonPoop.transform.Find("Mouse Key").gameObject.SetActive(true);
                ButtonSplit.transform.Find("Space Key").gameObject.SetActive(true);
            }
            else
            {
                ButtonSplit.onClick.AddListener(OnClickSplit);
                ButtonPoop.onClick.AddListener(OnClickPoop);
            }

            // The coin label is written only through this animation, which reports intermediate
            // values that are rounded to whole numbers.
            CoinCountAnimation = CoinsCount.gameObject.AddComponent<DigitAnimation>();
            CoinCountAnimation.OnUpdateEvent += value => CoinsCount.text = Mathf.RoundToInt(value).ToString();
            // Remembered so UpdateTimer can undo the enlarged scale set by PlayTimerAnimation.
            localScaleTimeText = TimerText.transform.localScale;
            // Both skill effects are looked up under the skill button with inactive children
            // included, since the effects deactivate their own objects when stopped.
            toggleSkillEffect = ButtonPoop.GetComponentInChildren<ToggleSkillButtonEffect>(true);
            activeSkillEffect = ButtonPoop.GetComponentInChildren<ActiveSkillButtonEffect>(true);
            _effectSolarFlare = GetComponentInChildren<EffectSolarFlare>(true);
            splitButtonRect = ButtonSplit.GetComponent<RectTransform>();
            poopButtonRect = ButtonPoop.GetComponent<RectTransform>();

            // Each announcement that finishes showing raises OnRequestTakeThumbnailEvent.
            AnnouncmentController[] controllers = GetAnnouncmentControllers();
            foreach (var controller in controllers)
            {
                controller.OnShowAnnouncmentComplete += OnRequestTakeThumbnail;
            }
            // Hides the HUD and runs Disable, which resets the skill button and removes the solar
            // flare at once.
            SetActive(false);
        }

        private void OnRequestTakeThumbnail()
        {
            if (OnRequestTakeThumbnailEvent != null)
                OnRequestTakeThumbnailEvent();
        }

        private void Update()
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                if (Input.GetMouseButtonDown(0) && CanPoop != null && CanPoop())
                    OnClickPoop();

                if (Input.GetKeyDown(KeyCode.Space) && CanSplit != null && CanSplit())
                    OnClickSplit();
            }

            // While in the lobby the canvas is hidden on every frame, overriding SetActive(true).
            // Leaving the lobby does not restore it; only a later SetActive(true) does.
            if (Singleton<GameStateService>.Instance.CurrentState == Calleza.Enums.GameState.LOBBY)
            {
                canvasGroup.alpha = 0;
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }

            // These run on every platform, but both do nothing on WebGL, so the buttons stay
            // non-interactable there.
            UpdateSplitButton();
            UpdatePooButton();
        }

        public void UpdateCoins(int coin)
        {
            // Only the gain since the last call goes to achievements: with 100 stored and coin
            // 130, 30 is reported. A drop yields a negative value.
            if (previousCoinCount > 0)
            {
                currentCoinValue = coin - previousCoinCount;
                MonoSingleton<AchievementService>.Instance.UpdateCoinCount((int)currentCoinValue);
            }

            // The label counts toward the new total rather than jumping. The stored total is
            // replaced only after the gain is computed.
            CoinCountAnimation.ValueTo(coin, 0.25f);
            previousCoinCount = coin;
        }

        private void Enable()
        {
            // PlayerPrefs.GetInt returns 0 when the key is absent, so any positive score then
            // counts as new.
            highScore = PlayerPrefs.GetInt("gameover_highscore");
            NewHighscore.alpha = 0;

            leaderboardView.Enable();
        }

        private void Disable()
        {
            // Cancelling first keeps a pending flare removal from firing after the HUD is hidden.
            // The flare is then removed with zero duration.
            if (solarFlareRemoveTask != null)
            {
                solarFlareRemoveTask.Cancel();
                solarFlareRemoveTask = null;
            }

            // Re-enables the skill button, which stops any running cooldown and hides the
            // effect-time view.
            StatusSkillButton(true);
            RemoveSolarEffect(0);
        }

        public void UpdateEvolutionnTooltip()
        {
            evolutionBarView.UpdateTooltipVisible();
        }

        public void UpdateEvolutionProgressBar(int foodCount)
        {
            // Progress updates are dropped while the bar is inactive, not queued.
            if (evolutionBarView.IsActive)
                evolutionBarView.UpdateProgressBar(foodCount);
        }

        public void UpdateControlUIType(bool isLeftHanded)
        {
            // WebGL keeps the fixed positions set in Awake.
            if (Application.platform == RuntimePlatform.WebGLPlayer) return;

            // Copies world positions, so the holders can sit anywhere in the hierarchy.
            poopButtonRect.position = isLeftHanded ? SkillButtonHolderLeft.position : SkillButtonHolderRight.position;
            splitButtonRect.position = isLeftHanded ? SplitButtonHolderLeft.position : SplitButtonHolderRight.position;
        }

        public void UpdateEvolutionBarFishSetData(FishSet fishSet) {
            evolutionBarView.SetFishData(fishSet, false);
            UpdateEvolutionnTooltip();
        }

        public void ResetEvolutionProgressBar() {
            evolutionBarView.ResetProgressBar();
        }

        public void ResetScore() {
            currentScore = 0;
            UpdateScore(currentScore, false);
        }

        public void UpdateScore(int score, bool isFirstGame) {
            currentScore = score;
            Score.text = string.Format(LanguageManager.Instance.GetTextValue("game_score"), currentScore);
            // The banner is not shown for a first game. Otherwise its alpha follows sin(time × 5),
            // so it changes only when UpdateScore is called.
            if (isNewScore && !isFirstGame) {
                NewHighscore.alpha = Mathf.Sin(Time.time * 5);
            }
        }

        public void UpdateTimer(int time) {
            // Undoes the red, enlarged look left by PlayTimerAnimation. Minutes and seconds are
            // padded to two digits, so 125 seconds shows as 02:05.
            TimerText.transform.localScale = localScaleTimeText;
            TimerText.color = Color.white;
            TimerText.text = string.Format(TIMER_FORMAT, time / 60, time % 60);
        }

        public void PlayTimerAnimation()
        {
            TimerText.color = Color.red;
            // Jumps to three times the normal scale and tweens back over 0.25 s. The text stays
            // red until the next UpdateTimer.
            TimerText.transform.localScale = localScaleTimeText * 3f;
            iTween.ScaleTo(TimerText.gameObject, localScaleTimeText, 0.25f);
        }

        public void ShowCoinFlyingAnimation(int coins, Vector3 startPosition)
        {
            // Spawns one coin per unit; zero or negative counts spawn nothing.
            for(; coins > 0; coins--)
            {
                // x and y come from two separate random points in the unit circle. Each offset
                // lies within ±1, but the pair can fall outside the circle.
                var randomStartPosition = new Vector3(startPosition.x + UnityEngine.Random.insideUnitCircle.x, startPosition.y + UnityEngine.Random.insideUnitCircle.y, startPosition.z);
                // Each coin starts after its own random delay value of 1 to 199, since the integer
                // Random.Range excludes its maximum. This staggers the coins.
                MonoSingleton<BranoVex.Util.TaskManager.UnityTaskManager>.Instance.AddTask(() =>
                {
                    StartCoinFly(randomStartPosition);
                }, (long)UnityEngine.Random.Range(1, 200));
            }
        }

        public AnnouncmentController[] GetAnnouncmentControllers()
        {
            return GetComponentsInChildren<AnnouncmentController>(true);
        }

        public void SetToggleSkillStatus(bool _enabled)
        {
            if (_enabled)
            {
                toggleSkillEffect.StartEffect();
            }
            else
            {
                toggleSkillEffect.StopEffect();
            }
        }

        public void SetActiveSkillStatus(bool _enabled)
        {
            if (_enabled)
            {
                activeSkillEffect.StartEffect();
            }
            else
            {
                activeSkillEffect.StopEffect();
            }
        }

        public void SetEffectTimeSkillStatus(bool _enabled, float effectTimeInSec = 0)
        {
            if (_enabled)
            {
                UnityEngine.Debug.LogFormat("==== SetEffectTimeSkillStatus : {0}", effectTimeInSec);
                effectTimeView.StartEffect(effectTimeInSec);
            }
            else
            {
                effectTimeView.StopEffect();
            }
        }

        public void PlaySolarFlareAnimation(float totalDuration)
        {
            // A pending removal from an earlier flare is cancelled so it cannot cut the new one
            // short.
            if (solarFlareRemoveTask != null && !solarFlareRemoveTask.IsCancelled)
            {
                solarFlareRemoveTask.Cancel();
                solarFlareRemoveTask = null;
            }

            if (_effectSolarFlare != null)
            {
                // Fade-in and fade-out each take 0.5 s, and removal is timed so the flare ends at
                // totalDuration. For 3 s, it is scheduled at (3 − 0.5 − 0.5) × 1000 = 2000.
                var animationDuration = 0.5f;
                var removeAnimationDuration = 0.5f;

                _effectSolarFlare.StartEffect(animationDuration);
                solarFlareRemoveTask = MonoSingleton<BranoVex.Util.TaskManager.UnityTaskManager>.Instance.AddTask(() =>
                {
                    RemoveSolarEffect(removeAnimationDuration);
                }, (long)((totalDuration - animationDuration - removeAnimationDuration) * 1000));
            }
        }

        public void UpdateSkillButton(FishType fishType) {
            // Changing the icon also clears the cooldown overlay.
            ButtonSkillImage.sprite = Singleton<ResourcesService>.Instance.GetSkillIconSprite(fishType);
            SetCooldownFillAmount(0);
        }

        public void StatusSkillButton(bool _enabled, float cooldown = 0, float delay = 0)
        {
            // Disabling shows the effect timer for delay seconds, then drains the cooldown overlay
            // over cooldown seconds; the coroutine re-enables the button when done. Enabling hides
            // both and stops the coroutine.
            if (!_enabled)
            {
                SetEffectTimeSkillStatus(true, delay);
                cooldownCoroutine = StartCoroutine(ShowSkillButtonCooldown(cooldown, delay));
            }
            else
            {
                SetEffectTimeSkillStatus(false);
                this.SetCooldownFillAmount(0);
                if (cooldownCoroutine != null)
                {
                    StopCoroutine(cooldownCoroutine);
                    cooldownCoroutine = null;
                }
            }
        }

        /// <summary>
        /// Visibility goes through the canvas group instead of deactivating the object, so Update
        /// keeps running while hidden.
        /// </summary>
        public void SetActive(bool flag)
        {
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;

            if (flag)
                Enable();
            else
                Disable();
        }

        public void UpdateGameLeaderboard(SM_WORLD_LEADERBOARD packet) {
            leaderboardView.RefreshLeaderboard(packet);
        }

        /// <summary>
        /// Example: cooldown 4 and delay 2 keep the fill at 1 for 2 s. One second later it is (4 −
        /// 1) / 4 = 0.75, and it reaches 0 after 4 s. Without a cooldown image the wait and fill
        /// are skipped and the button is re-enabled at once.
        /// </summary>
        private IEnumerator ShowSkillButtonCooldown(float cooldownInSeconds, float delayInSec)
        {
            if (cooldownImage != null)
            {
                SetCooldownFillAmount(1);
                float timepast = 0;
                yield return new WaitForSeconds(delayInSec);
                // The effect time is over, so the countdown view is hidden before draining begins.
                SetEffectTimeSkillStatus(false);
                // Image.fillAmount clamps negative values to 0, which is what ends this loop.
                while (cooldownImage.fillAmount > 0)
                {
                    yield return new WaitForEndOfFrame();
                    timepast += Time.deltaTime;
                    SetCooldownFillAmount((cooldownInSeconds - timepast) / cooldownInSeconds);
                }
            }

            // This also clears cooldownCoroutine, so IsCoolingDown becomes false.
            StatusSkillButton(true);
        }

        public void UpdateConnectionSingal(int strength)
        {
            // strength indexes the icon array directly, so it must lie between 0 and the array
            // length minus one.
            ConnectionSignalImage.sprite = ConnectionSignalStrengthIcons[strength];
        }

        protected void OnClickSplit()
        {
            if (OnClickSplitEvent != null)
                OnClickSplitEvent();
        }

        protected void OnClickPoop()
        {
            if (OnClickPoopEvent != null)
                OnClickPoopEvent();
        }

        protected void RemoveSolarEffect(float duration)
        {
            _effectSolarFlare.RemoveEffect(duration);
        }

        protected void UpdateSplitButton()
        {
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                // No CanSplit subscriber means the button is disabled. The image tint is copied
                // from the button's own color block to match its state.
                var canSplit = CanSplit != null ? CanSplit() : false;
                ButtonSplit.interactable = canSplit;
                ButtonSplitImage.color = ButtonSplit.interactable ? ButtonSplit.colors.normalColor : ButtonSplit.colors.disabledColor;
            }
        }

        protected void UpdatePooButton()
        {
            if (Application.platform != RuntimePlatform.WebGLPlayer)
            {
                var canPoop = CanPoop != null ? CanPoop() : false;
                // The skill button stays pressable while its toggle or active effect runs, even
                // when CanPoop returns false.
                ButtonPoop.interactable = canPoop || toggleSkillEffect.IsToggleActive || activeSkillEffect.IsSkillActivated;
                ButtonSkillImage.color = ButtonPoop.interactable ? ButtonPoop.colors.normalColor : ButtonPoop.colors.disabledColor;
            }
        }

        protected void StartCoinFly(Vector3 startPosition)
        {
            // Each coin becomes a child of the destination and is placed at the world start
            // position. It then flies from its local position to the destination's origin.
            var controller = Instantiate(CoinFlyPrefab);
            controller.transform.SetParent(CoinFlyAnimationDestination.transform);
            controller.transform.position = startPosition;
            controller.transform.localScale = Vector3.one;
            controller.StartFlying(controller.transform.localPosition, Vector3.zero, coinAnimPathDirection);
            coinAnimPathDirection = !coinAnimPathDirection;
        }

        protected void SetCooldownFillAmount(float fillAmount)
        {
            cooldownImage.fillAmount = fillAmount;
        }
    }

    public class GameWaitingController : SingletonController<GameWaitingController, GameWaitingView>
    {
        /// <summary>
        /// Gates join announcements, so packets arriving while hidden are not queued.
        /// </summary>
        private bool IsShowing = false;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Starts hidden; GameService.HandleWorldGameState shows it for the WAITING state.
            SetActive(false);
            Singleton<GameService>.Instance.OnPlayerJoinedWorld += OnPlayerJoinedWorld;
        }

        private void OnPlayerJoinedWorld(SM_PLAYER_JOINED_WORLD packet)
        {
            if (IsShowing)
            {
                BranoVex.Util.Debug.LogFormat("OnPlayerJoinWorld : {0}", packet.name);
                View.OnPlayerJoined(packet.name);
            }
        }

        public void SetActive(bool flag)
        {
            IsShowing = flag;
            View.SetActive(flag);
        }
    }

    public class GameWaitingView : MonoBehaviour, IView
    {
        private const string WAITING_PLAYER_KEY = "game_waiting_player";
        private const string PLAYER_JOIN_FORMAT_KEY = "game_waiting_player_joined";
        /// <summary>
        /// Each name shows for up to 3 s, cut to just over 1 s when more names are waiting.
        /// </summary>
        private const int SHOW_PLAYER_NAME_SEC_MIN = 1;
        private const int SHOW_PLAYER_NAME_SEC = 3;
        private const float JOINED_MOVE_SEC = 0.25f;

        public CanvasGroup canvasGroup;
        public Text waitingText;
        public Text joinText;
        public Image joined;
        public RectTransform joinedShowPos;
        public RectTransform joinedHidePos;

        private Coroutine showPlayerNameTask = null;
        /// <summary>
        /// Names wait here until the current announcement finishes. A non-null showPlayerNameTask
        /// marks one in progress.
        /// </summary>
        private Queue<string> queueNames = new Queue<string>();
        private iTween joinedMoveTween;

        private void Awake()
        {
            waitingText.text = LanguageManager.Instance.GetTextValue(WAITING_PLAYER_KEY);
        }

        private void Update()
        {
            // Same lobby rule as GameView: hidden on every frame in LOBBY until SetActive(true)
            // runs again.
            if (Singleton<GameStateService>.Instance.CurrentState == Calleza.Enums.GameState.LOBBY)
            {
                canvasGroup.alpha = 0;
                canvasGroup.interactable = false;
                canvasGroup.blocksRaycasts = false;
            }
        }

        public void OnPlayerJoined(string playerName)
        {
            queueNames.Enqueue(playerName);
            ShowPlayerName();
        }

        public void SetActive(bool flag)
        {
            // Clears neither the queue nor a running announcement.
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.blocksRaycasts = flag;
            canvasGroup.interactable = flag;
        }

        private void ShowPlayerName()
        {
            // Starts the next announcement only if none is running, so OnPlayerJoined calls during
            // one just enqueue.
            if (showPlayerNameTask == null && queueNames.Count > 0)
            {
                var nextName = queueNames.Dequeue();
                showPlayerNameTask = StartCoroutine(StartShowPlayerName(nextName));
            }
        }

        private IEnumerator StartShowPlayerName(string playerName)
        {
            joinText.text = string.Format(LanguageManager.Instance.GetTextValue(PLAYER_JOIN_FORMAT_KEY), playerName);
            yield return StartCoroutine(FadeIn());
            var timer = 0f;
            while(timer < SHOW_PLAYER_NAME_SEC)
            {
                timer += Time.deltaTime;
                // With three names queued at once, the first two leave after just over 1 s and the
                // last stays the full 3 s. Each also takes 0.25 s to slide in and out.
                if(timer > SHOW_PLAYER_NAME_SEC_MIN && queueNames.Count > 0)
                {
                    break;
                }
                yield return null;
            }
            yield return StartCoroutine(FadeOut());
            // Cleared before ShowPlayerName so the next queued name can start.
            showPlayerNameTask = null;
            ShowPlayerName();
        }

        private IEnumerator FadeIn()
        {
            // Slides the banner vertically in local space to the show marker's anchored y, then
            // waits for the move to finish. FadeOut does the same toward the hide marker.
            joinedMoveTween = iTween.MoveTo(joined.gameObject, iTween.Hash("islocal", true, "y", joinedShowPos.anchoredPosition.y, "time", JOINED_MOVE_SEC));
            yield return new WaitForSeconds(JOINED_MOVE_SEC);
        }

        private IEnumerator FadeOut()
        {
            joinedMoveTween = iTween.MoveTo(joined.gameObject, iTween.Hash("islocal", true, "y", joinedHidePos.anchoredPosition.y, "time", JOINED_MOVE_SEC));
            yield return new WaitForSeconds(JOINED_MOVE_SEC);
        }
    }
}
