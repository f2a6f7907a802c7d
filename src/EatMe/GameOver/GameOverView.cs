/*
 * Runs the end-of-match results screen. GenerateResults fills a horizontal strip with one pooled
 * view per result and records the container's local position for each entry; Update eases the
 * container toward a chosen entry, and drags snap to the nearest. ShowGameOver(true) runs a
 * coroutine that flies the title in and out unless the lobby is showing, steps through the top
 * places toward the local player, plays a medal effect for places 0 to 2, then enables Continue.
 * Continue leads to a chest reward, the reward popup or a continue-without-reward event, and popup
 * buttons are re-raised as public events.
 */
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using System.Collections;
using UnityEngine.UI;
using Calleza.Enums;
using EatMe.Skins;
using System.Linq;
using Calleza.Packets;
using System.Collections.Generic;
using EatMe.UI.Loading;
using EatMe.UI.Lobby_2_0;
using EatMe.FishBowl;
using EatMe.Scripts.Util;
using System;
using BranoVex.Util;
using Facebook.Unity;
using EatMe.Ads;

namespace EatMe.GameOver
{
    public class GameOverView : MonoBehaviour, IView
    {
        public Transform ScreensContainer;
        public CanvasGroup canvasGroup;

        private RectTransform contentRect;
        /// <summary>
        /// Pool of result views created so far. Entries are reused when IsUsed is false, so the
        /// list can hold more views than the current results, and index i is expected to match
        /// positionsList index i.
        /// </summary>
        private List<ResultContentView> ContentControllerList = new List<ResultContentView>();
        /// <summary>
        /// Result count from the last GenerateResults; it sets the content width and the normalized
        /// step between entries.
        /// </summary>
        private int Screens;
        private int StartingScreen;
        /// <summary>
        /// Index of the local player's result. Values 0, 1 and 2 pick the gold, silver and bronze
        /// effects.
        /// </summary>
        private int MyPosition;

        /// <summary>
        /// Container local positions, one per result, captured while scrolling to each entry;
        /// snapping and distance updates read them by index.
        /// </summary>
        private List<Vector3> positionsList;

        public ScrollRect scrollRect;

        public Transform scrollCenter;

        public GameObject ResultObject;

        public PlayerStatsRewardView PlayerStatsView;

        public GameOverRewardPopupView RewardPopupView;

        /// <summary>
        /// While lerp is true, Update moves the container toward lerpTarget each frame.
        /// </summary>
        private Vector3 lerpTarget;
        private bool lerp;

        /// <summary>
        /// Index of the entry the strip is on or snapping to; prevPos holds the previous value so
        /// FindClosestFrom raises the change event only when the index moves.
        /// </summary>
        private int currentPos;
        private int prevPos;
        private float xPos;

        public event Action<int> OnCurrentPositionChanged;
        public event Action OnClaimRewardClickedEvent;
        public event Action OnMatchOverAnimationCompleted;
        public event Action OnDiscardReward;
        public event Action<sbyte> OnClaimRewardByCurrency;
        public event Action<sbyte> OnClaimRewardByVideo;
        public event Action<long> OnRequetingProfile;
        public event Action OnRequestContinueWithoutReward;
        public event Action OnShareVideoClickedEvent;
        public event Action OnShareImageClickedEvent;
        /// <summary>
        /// Compared with the slot passed to SetupButtons, and sent with both claim events.
        /// </summary>
        private sbyte unlockNowSlot = 4;

        public bool HasChestReward {get; set;}
        public event Action ShowChestRewardEvent;

        /// <summary>
        /// Serves both as the iTween move time for the title and as the coroutine's wait for each
        /// flight.
        /// </summary>
        private float TextFlyDuration = 0.5f;
        private float TextStayDuration = 1.0f;
        private float RibbonAnimationDelay = 0.5f;
        private float RibbonAnimationDuration = 1f;
        private float RibbonParticleDuration = 3f;


        /// <summary>
        /// Subscriptions are forwarded to PlayerStatsView, so handlers attach to that view and
        /// PlayerStatsView must be assigned before anyone subscribes.
        /// </summary>
        public event Action<int> OnLeveledUpAnimationEvent {
            add    { PlayerStatsView.OnLeveledUpAnimationEvent += value;}
            remove { PlayerStatsView.OnLeveledUpAnimationEvent -= value;}
        }

        public bool IsShowingSharePopup { 
            get {
                return ShareButton.IsShowingSharePopup;
            } 
        }

        /// <summary>
        /// Showing starts the intro sequence and refreshes the video button. Hiding stops the medal
        /// effects, unsubscribes the pooled views and hides the sub-views.
        /// </summary>
        public void ShowGameOver(bool active)
        {
            SetActive(active);
            if(active)
            {
                ShowMatchOverAnimation();
                SetVideoButton(AdsService.Instance.IsRewardedVideoAdReady);
            }
            else
            {
                Clear();
                GameStatsSubView.SetActive(false);
                GameOverAnimationSubView.SetActive(false);
                PlayerStatsView.SetActive(false);
                
            }
        }

        private GameObject prefab;


        public Text ContinueButtonText;
        public Button ContinueButton;


        public GameStatsSubView GameStatsSubView;
        public GameOverAnimationSubView GameOverAnimationSubView;
        public Text GameOverText;
        public Transform AnimationStartPosition;
        public Transform AnimationEndPosition;
        

        public GameObject GoldEffectPrefab;

        public GameObject SilverEffectPrefab;

        public GameObject BronzeEffectPrefab;

        MedalEffects GoldEffect;

        MedalEffects SilverEffect;


        MedalEffects BronzeEffect;

        Transform UIParticalCamera;

        /// <summary>
        /// Set in Awake from the title's starting local position, before any tween moves it; the
        /// title rests here between its two flights.
        /// </summary>
        Vector3 AnimationMidPosition = Vector3.zero;

        void Awake()
        {
            // With inertia off, the strip moves only from the drag itself or from the lerp in
            // Update.
            scrollRect.inertia = false;
            lerp = false; 
            contentRect = ScreensContainer.GetComponent<RectTransform>();
            GameStatsSubView.SetActive(false);
            AnimationMidPosition = GameOverText.transform.localPosition;
            ShareButton.gameObject.SetActive(false);
            ScreenButton.onClick.AddListener(OnSkipAnimationClicked);

            iTween.Init(GameOverText.gameObject);
            // Built once and reused; AnimateMatchOverText swaps only the "position" entry for each
            // leg of the flight.
            tweenOptions = new Hashtable();
            tweenOptions.Add("isLocal", true);
            tweenOptions.Add("time", TextFlyDuration);
            tweenOptions.Add("position", AnimationMidPosition);
            tweenOptions.Add("easetype", iTween.EaseType.easeInOutBack);
            
            // Medal effects are parented under this camera transform.
            UIParticalCamera = MonoSingleton<ControllerParticleCamera>.Instance.CameraTransform;

            InitLocalisation();

            RewardPopupView.OnRequestCliamEvent += OnClaimRewardClicked;
            RewardPopupView.OnRequestUnlockNowEvent += OnUnlockBtnClicked;
            RewardPopupView.OnRequestDiscardEvent += OnDiscardClicked;

            DragBlockerImage.SetActive(false);
            ContinueButton.onClick.AddListener(OnContinueClicked);
        }

        void Start()
        {
            SetVideoButton(AdsService.Instance.IsRewardedVideoAdReady);
        }
        private Hashtable tweenOptions;

        public GameObject DragBlockerImage;

        string unlockNowString;
        string watchVideoString;
        string slotsFullString;
        string discardString;
        string fishBowlLostString;
        string claimString;
        string okString;

        private void InitLocalisation()
        {
            okString = SmartLocalization.LanguageManager.Instance.GetTextValue("Button_Ok");
            RewardPopupView.Localization();
        }

        public SharePanelView ShareButton;
        public Button ScreenButton;

        void Update()
        {
            if (lerp)
            {
                // A lerp factor of 10 × deltaTime gives an exponential ease: at 60 fps each frame
                // covers about 1/6 of the remaining distance.
                ScreensContainer.localPosition = Vector3.Lerp(ScreensContainer.localPosition, lerpTarget, 10.0f * Time.deltaTime);

                // The lerp stops once the container is within 0.001 units, so Update stops moving
                // it.
                if (Vector3.Distance(ScreensContainer.localPosition, lerpTarget) < 0.001f)
                {
                    lerp = false;   
                }

                // Runs every frame of the lerp so each view can react to how far it is from
                // centre.
                CalculateDistanceAndUpdatePosition();
            }
        }

        /// <summary>
        /// pos must be a valid index into positionsList. The change event fires on every call, even
        /// when pos equals the current index.
        /// </summary>
        public void UpdatePosition(int pos)
        {
            lerp = true;
            currentPos = pos;


            if (positionsList != null) 
            {
                lerpTarget = positionsList[currentPos];
            } else 
            {
                BranoVex.Util.Debug.Log("GameOver Position list is NULL");
            }

            if(OnCurrentPositionChanged != null)
                OnCurrentPositionChanged(currentPos);
        }

        private void OnRequestProfile(long id)
        {
            BranoVex.Util.Debug.Log("Requesting profile : " + id);
            OnRequetingProfile(id);
        }

        private void OnSkipAnimationClicked()
        {
            // The coroutine reads isSkipped to drop its remaining ribbon waits and jump straight
            // to the local player's entry.
            isSkipped = true;
            ScreenButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Snapping runs only while horizontal scrolling is enabled.
        /// </summary>
        public void DragEnd()
        {
            if(scrollRect.horizontal)
            {
                lerp = true;
                // FindClosestFrom sets currentPos as a side effect, and UpdatePosition then snaps
                // to that index and notifies listeners.
                lerpTarget = FindClosestFrom(ScreensContainer.localPosition, positionsList);

                UpdatePosition(currentPos);
            }
        }

        public void OnDrag()
        {
            // Stops the lerp so the finger drives the strip. The nearest entry is still tracked,
            // so the change event fires as the drag crosses between entries.
            lerp = false;
            lerpTarget = FindClosestFrom(ScreensContainer.localPosition, positionsList);
            CalculateDistanceAndUpdatePosition();
        }

        /// <summary>
        /// Example: with 4 results the content is 675 wide; if scrollCenter is 300 wide, the pivot
        /// x is 150 / 675 ≈ 0.22, which keeps each entry centred under scrollCenter.
        /// </summary>
        public void GenerateResults(List<PlayerResultStats> results)
        {
            HideRewardPopup();
            IsPlayingIntroSequence = true;
            // Clear unsubscribes the views before they are registered again below, so a view is
            // not subscribed twice.
            Clear();
            Screens = results.Count;
            // Each step between entries is 225, so one result gives a width of 0, and the pivot
            // below falls back to 0.5.
            contentRect.sizeDelta = new Vector2((Screens - 1) * 225, 0); //Offset - width of result object
            contentRect.pivot = new Vector2(contentRect.rect.width > 0 ? scrollCenter.GetComponent<RectTransform>().rect.width * 0.5f / contentRect.rect.width : 0.5f, 0.5f);



            positionsList = new List<Vector3>();

            if (Screens > 0)
            {
                // Setting horizontalNormalizedPosition moves the content at once, so the
                // localPosition read below is the snap point for entry i. For 4 results the
                // positions are 0, 1/3, 2/3 and 1.
                for (int i = 0; i < Screens; i++)
                {
                    // With exactly one result the only position is 0.
                    scrollRect.horizontalNormalizedPosition = Screens > 1 ? (float)i / (float)(Screens - 1) : 0f;
                    ResultContentView view = GetResultContentView();

                    view.RegisterListeners(UpdatePosition, PlayerStatsView, OnRequestProfile);
                    // Clear removes this subscription.
                    OnCurrentPositionChanged += view.OnPositionChanged;

                    view.SetParameters(i, results[i]);


                    positionsList.Add(ScreensContainer.localPosition);

                    // Only the local player's view plays the stats animation.
                    if (results[i].IsMyPlayer)
                    {
                        MyPosition = i;
                        view.PlayStatsAnimation();
                    }
                    StartingScreen = 0;
                }
            }
            
            isSkipped = false;
            // The full-screen button lets the player skip the intro sequence that follows.
            ScreenButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// Returns the first unused pooled view. Otherwise it instantiates a new one under
        /// ScreensContainer with a 1×1 size and adds it to the pool.
        /// </summary>
        private ResultContentView GetResultContentView()
        {
            ResultContentView resultView = ContentControllerList.FirstOrDefault(view => !view.IsUsed);
            if (resultView == null) {
                GameObject go = Instantiate(ResultObject) as GameObject;
                go.transform.SetParent(ScreensContainer);
                go.transform.GetComponent<RectTransform>().sizeDelta = Vector2.one;
                resultView = go.GetComponent<ResultContentView>();
                ContentControllerList.Add(resultView);
            }
            return resultView;
        }

        /// <summary>
        /// Each medal effect is instantiated the first time it is needed, placed 10 units in front
        /// of the particle camera, and reused later. For places past 2 nothing plays.
        /// </summary>
        private void OnShowGameOverStatsSubView()
        {
            if(MyPosition == 0)
            {
                if(GoldEffect==null)
                {
                    GameObject effect_gold = Instantiate(GoldEffectPrefab) as GameObject;
                    effect_gold.transform.SetParent(UIParticalCamera);
                    effect_gold.transform.localPosition = new Vector3(0,0,10);
                    GoldEffect = effect_gold.GetComponent<MedalEffects>();
                }
                GoldEffect.PlayActive(true);
            }
            if(MyPosition == 1)
            {
                if(SilverEffect==null)
                {
                    GameObject effect_silver = Instantiate(SilverEffectPrefab) as GameObject;
                    effect_silver.transform.SetParent(UIParticalCamera);
                    effect_silver.transform.localPosition = new Vector3(0,0,10);
                    SilverEffect = effect_silver.GetComponent<MedalEffects>();
                }
                SilverEffect.PlayActive(true);
            }
            if(MyPosition == 2)
            {
                if(BronzeEffect==null)
                {
                    GameObject effect_bronze = Instantiate(BronzeEffectPrefab) as GameObject;
                    effect_bronze.transform.SetParent(UIParticalCamera);
                    effect_bronze.transform.localPosition = new Vector3(0,0,10);
                    BronzeEffect = effect_bronze.GetComponent<MedalEffects>();
                }
                BronzeEffect.PlayActive(true);
            } 
        }

        void PlayFishAniamtion()
        {
            // Uses currentPos as an index into the pool, so it depends on the pool order matching
            // the result order.
            ContentControllerList[currentPos].PlayFishAnimation();
        }

        void SetupTop3Animation()
        {
            // The sequence starts zoomed in at 1.2×, and SetupNormalRankAnimation scales it back
            // to 1× over one second.
            scrollRect.transform.localScale = Vector3.one * 1.2f;
        }

        void SetupNormalRankAnimation()
        {
            iTween.ScaleTo(scrollRect.gameObject,
                            iTween.Hash(
                                "scale", Vector3.one * 1f,
                                "easetype", iTween.EaseType.linear,
                                "time", 1.0f
                                ));
        }

        /// <summary>
        /// Stops the medal effects and detaches every pooled view; the views themselves stay in the
        /// pool for reuse.
        /// </summary>
        private void Clear()
        {
            if(GoldEffect!=null)
            {
                GoldEffect.PlayActive(false);
            }
            if(SilverEffect!=null)
            {
                SilverEffect.PlayActive(false);
            }
             if(BronzeEffect!=null)
            {
                BronzeEffect.PlayActive(false);
            }
            ContentControllerList.ForEach(view => {
                OnCurrentPositionChanged -= view.OnPositionChanged;
                view.DeregisterListeners();
            });
        }

        /// <summary>
        /// Linear search for the nearest stored position. Because the test is strict, a tie keeps
        /// the lower index. Example: positions at x 0, -225 and -450 with the container at -300
        /// give distances 300, 75 and 150, so index 1 is chosen. An empty list returns Vector3.zero
        /// and leaves currentPos unchanged.
        /// </summary>
        private Vector3 FindClosestFrom(Vector3 start, List<Vector3> positions)
        {
            Vector3 ret = Vector3.zero;
            float distance = Mathf.Infinity;

            prevPos = currentPos;

            for (int i = 0; i < positions.Count; i++)
            {

                if (Vector3.Distance(start, positions[i]) < distance)
                {
                    distance = Vector3.Distance(start, positions[i]);
                    ret = positions[i];
                    currentPos = i;
                }
            }
            if (currentPos != prevPos)
            {
                if(OnCurrentPositionChanged != null)
                    OnCurrentPositionChanged(currentPos);
            }
            return ret;
        }

        public void StartScreen()
        {
            // StartingScreen is 0, so this gives -1/(Screens-1), a normalized position left of the
            // first result; a single result uses position 0.
            scrollRect.horizontalNormalizedPosition = Screens > 1 ? (float)(StartingScreen - 1) / (float)(Screens - 1) : 0f;
            // Resetting prevPos to 0 makes the next FindClosestFrom treat entry 0 as the current
            // index.
            prevPos = 0;
            CalculateDistanceAndUpdatePosition();
        }

        private void CalculateDistanceAndUpdatePosition()
        {
            for (int i = 0; i < positionsList.Count; i++)
            {
                // Distances are rounded to whole units; for example, the container at x -300 and
                // an entry at -225 give 75.
                ContentControllerList[i].OnDistanceUpdated(Mathf.RoundToInt(Vector3.Distance(ScreensContainer.localPosition, positionsList[i])));
            }
        }

        private void OnClaimRewardClicked()
        {
            // The popup is hidden before the event fires.
            HideRewardPopup();
                if (OnClaimRewardClickedEvent != null)
                    OnClaimRewardClickedEvent();
        }

        private void OnShareVideoClicked()
        {
            if(OnShareVideoClickedEvent!=null)
                OnShareVideoClickedEvent();
        }

        private void OnShareImageClicked()
        {
            if(OnShareImageClickedEvent!=null)
                OnShareImageClickedEvent();
        }

        public void SetupButtons(FishBowlRarity? rarity, sbyte slot, short coins,
            int ammountToOpen, bool canUnlockByVideo,bool swapAllowed,int noOfAds)
        {
            BranoVex.Util.Debug.Log("SetupButtons : "+rarity +" coins : "+coins+" amt : "  +ammountToOpen+" video "+canUnlockByVideo);

            // Only a slot equal to unlockNowSlot counts as valid; UpdateRewardData passes 0, so
            // its buttons always get validSlot false.
            bool validSlot = (slot == unlockNowSlot);
            bool emptyBowl = rarity == (FishBowlRarity?)FishBowlRarity.COMMON;
            // A reward exists when a bowl rarity is given or coins are above 0. This decides
            // whether Continue opens the reward popup.
            hasReward = rarity != null || coins > 0;
            // Stored so OnUnlockBtnClicked can choose the video path.
            this.canUnlockByVideo = canUnlockByVideo;

            RewardPopupView.SetButtons(hasReward,validSlot, canUnlockByVideo,
                ammountToOpen,swapAllowed,noOfAds);
            
            ContinueButton.gameObject.SetActive(true);
        }

        public void SetVideoButton(bool available)
        {
            RewardPopupView.SetVideoButton(available);
        }

        bool canUnlockByVideo;
        bool hasReward;
        [SerializeField]
        private GameObject chestIconGameObject;

        [SerializeField]
        private TMPro.TextMeshProUGUI chestIconTextMeshProUgui;

        bool isFromLobby;
        bool isSkipped;
        Coroutine _showMatchOverAnimation;

        private void ShowMatchOverAnimation()
        {
            // When the game is loaded and the lobby is already showing, the title flight is
            // skipped and the stats appear at once.
            isFromLobby = GameLoader.Instance.GameLoaded &&
                          LobbyController.Instance.IsLobbyShowing;
            GameStatsSubView.SetActive(false);
            GameOverAnimationSubView.SetActive(true);
            // Stops any earlier run so two sequences never drive the strip at the same time.
            if (_showMatchOverAnimation != null)
            {
                StopCoroutine(_showMatchOverAnimation);
            }

            _showMatchOverAnimation = StartCoroutine(AnimateMatchOverText());
        }

        /// <summary>
        /// Timeline when not skipped: the title flies in for 0.5 s, stays 1 s and flies out for 0.5
        /// s. The strip then shows entry 0, steps to entries 1 and 2 only if the local player
        /// placed below them, plays the medal and ends on the local player's entry. Example: at
        /// MyPosition 1 it plays the fish on entry 0, waits 1 s, snaps to 1, plays the fish, starts
        /// silver, waits 1 s and scales back.
        /// </summary>
        IEnumerator AnimateMatchOverText()
        {

            if (!isFromLobby)
            {
                GameOverText.transform.localPosition = AnimationStartPosition.localPosition; 
                tweenOptions["position"] = AnimationMidPosition; 

                iTween.MoveTo(GameOverText.gameObject, tweenOptions);

                // This wait covers the fly-in plus the time the title stays in place.
                yield return new WaitForSeconds(TextFlyDuration+TextStayDuration);

                tweenOptions["position"] = AnimationEndPosition.localPosition; 
                iTween.MoveTo(GameOverText.gameObject,tweenOptions );
                yield return new WaitForSeconds(TextFlyDuration);
            }
            
            GameOverAnimationSubView.SetActive(false);
            GameStatsSubView.SetActive(true);
            PlayerStatsView.SetInitPosition();
            // Continue stays hidden for the sequence and is shown again near the end.
            ContinueButton.gameObject.SetActive(false);
            SetupTop3Animation(); 
            UpdatePosition(StartingScreen);


            
            yield return new WaitForSeconds(0.5f); 
            PlayFishAniamtion();
            if(!isSkipped)
                yield return new WaitForSeconds(RibbonAnimationDuration);
            if (MyPosition > 0 && !isSkipped)
            {

                UpdatePosition(1);
                yield return new WaitForSeconds(0.5f);
                PlayFishAniamtion();
                }

            if(MyPosition > 1 && !isSkipped)
            {
                yield return new WaitForSeconds(RibbonAnimationDuration); 
                UpdatePosition(2);
                yield return new WaitForSeconds(0.5f);
                PlayFishAniamtion();
            }
            OnShowGameOverStatsSubView();
            if(!isSkipped)
                yield return new WaitForSeconds(RibbonAnimationDuration);
            SetupNormalRankAnimation();
            // A skip, or a place past 2, jumps straight to the local player's entry instead of
            // stepping through the ranks.
            if(MyPosition > 2 || isSkipped)
            {
                UpdatePosition(MyPosition);
                yield return new WaitForSeconds(0.5f);
                PlayFishAniamtion();
            }

            ContinueButton.gameObject.SetActive(true);
            PlayerStatsView.PlaySlideInAnimation();

            if (OnMatchOverAnimationCompleted != null)
            {
                OnMatchOverAnimationCompleted.Invoke();
            }
            // The medal effects run 3 s after the sequence completes before they are stopped.
            yield return new WaitForSeconds(RibbonParticleDuration);
            if(GoldEffect!=null)
                GoldEffect.PlayActive(false);
            if(SilverEffect!=null)
                SilverEffect.PlayActive(false);
            if(BronzeEffect!=null)
                BronzeEffect.PlayActive(false);
            IsPlayingIntroSequence = false;
            _showMatchOverAnimation = null;
        }

        /// <summary>
        /// True from GenerateResults until the intro coroutine finishes.
        /// </summary>
        public bool IsPlayingIntroSequence;

        

        public void UpdateRewardData(FishBowlRarity? rarity, short coins)
        {
            // Uses slot 0, no video, no swap and no ads, and passes -1 as the region to the reward
            // image.
            SetupButtons(rarity,0,coins,0,false,false,0);
            RewardPopupView.SetRewardImage(rarity,-1,coins);
        }


        public void OnRewardCliamed()
        {

        }


        public void UpdateShareImage(Texture2D tex)
        {
            ShareButton.UpdateImage(tex);
        }

        public void UpdateShareVideoEnable(bool isVideoReady)
        {
            ShareButton.UpdateShareButton(isVideoReady);
        }




        public void UpdatePlayerStats(FishBowlRarity? rarity, sbyte regionId, sbyte rewardedFishBlowSlot, short coins, int costToOpen, bool unlockByVideo, bool isSwapAllowed, int noOfAdsAvailable)
        {
            SetupButtons(rarity,rewardedFishBlowSlot,coins,costToOpen,unlockByVideo,isSwapAllowed,noOfAdsAvailable);
            RewardPopupView.SetRewardImage(rarity,regionId,coins);
        }

        /// <summary>
        /// Unsubscribes itself from the popup's close event and clears the chest flag, so the
        /// OnContinueClicked call then moves on to the reward popup or the no-reward event.
        /// </summary>
        public void OnChestRewardPopupClosed()
        {
            chestIconGameObject.SetActive(false);
            HasChestReward = false;
            PopupController<FishBowlRewardPopupController>.Instance.OnFishBowlRewardPopupCloseEvent -= OnChestRewardPopupClosed;
            OnContinueClicked();
        }

        public void ShowChestIconRewards(int amount)
        {
            chestIconTextMeshProUgui.text = amount.ToString();
            chestIconGameObject.SetActive(true);
        }

        private void ShowRewardPopup()
        {
            RewardPopupView.SetActive(true);
        }

        private void HideRewardPopup()
        {
            RewardPopupView.SetActive(false);
        }

        private void DisableResult()
        {
            PlayerStatsView.gameObject.SetActive(false);
            contentRect.gameObject.SetActive(false);
            ContinueButton.gameObject.SetActive(false);
        }

        private void EnableResult()
        {
            PlayerStatsView.gameObject.SetActive(true);
            contentRect.gameObject.SetActive(true);
            ContinueButton.gameObject.SetActive(true);
        }

        private void OnUnlockBtnClicked(bool forceCurrency = false)
        {
            // The video path is taken only when the reward allows it and currency is not forced;
            // each path hides the popup as well.
            if (canUnlockByVideo && !forceCurrency)
                OnClaimByVideoClicked();
            else 
                OnClaimByCurrencyClicked();
            
            HideRewardPopup();
        }

        private void OnDiscardClicked()
        {
            if (OnDiscardReward != null)
            {
                OnDiscardReward();
            }
            HideRewardPopup();

        }

        private void OnClaimByCurrencyClicked()
        {
            if (OnClaimRewardByCurrency != null)
            {
                OnClaimRewardByCurrency(unlockNowSlot);
            }
            HideRewardPopup();
        }

        private void OnClaimByVideoClicked()
        {
            if (OnClaimRewardByVideo != null)
            {
                OnClaimRewardByVideo(unlockNowSlot);
            }
            HideRewardPopup();
        }

        private void OnContinueClicked()
        {
            // Order of priority: a pending chest first, then the reward popup, then a plain
            // continue.
            if (HasChestReward)
            {
                if (ShowChestRewardEvent != null)
                    ShowChestRewardEvent();
            }
            else if (hasReward)
            {
                ShowRewardPopup();
            }
            else if (OnRequestContinueWithoutReward != null)
                OnRequestContinueWithoutReward();
        }


        public void SetActive(bool flag)
        {
            // Hides through the CanvasGroup only; the GameObject stays active, so Update and any
            // running coroutine keep going while the view is invisible.
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }


        public void ResumeExpAnimation()
        {
            PlayerStatsView.ResumeExpAnimation();
        }


        public void OnAndroidBackClicked()
        {
            ShareButton.OnAndroidBackClicked();
        }
    }
}
