/*
 * Draws one fish-bowl slot in four states: empty, locked, opening and unlocked. The controller
 * calls the UpdateTo methods; each stores the template, switches visuals through SetState, and
 * fills the time, cost and bowl image. The arrival animation runs in three steps:
 * UpdateToLockedWithAnimation raises IsPlayFlyingAnimation, PlayFlyAnimation spawns the bowl image
 * (after loading ends if a load is running), and the image's spawn-complete event clears the flag
 * and raises OnAnimationCompleted. Button taps are forwarded as OnClicked.
 */
using System;
using EatMe.Scripts;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using BranoVex.Audio;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;
using Calleza.Enums;
using Calleza.Packets;
using TMPro;
using EatMe.Config;
using EatMe.Tutorial;
using EatMe.UI;
using EatMe.UI.Bubble;
using Debug = UnityEngine.Debug;

namespace EatMe.FishBowl
{
    public class FishBowlSlotView : MonoBehaviour, IFishBowlSlotView, IGetLobbyTutorialAction
    {
        public event Action OnClicked;
        public event Action OnAnimationCompleted;
        public event Action OnEnableEvent;

        public BubbleMsgViewData BubbleDefaultData;
        public FishBowlImageView currentFishBowl;
        public Transform FishBowlLockedPosition;
        public Transform FishBowlUnlockPosition;
        public GameObject FishBowlPlaceholder;
        public Image BlueBackground;
        public Image GreenBackground;
        public AnimatedClockView clockView;
        public Button slotButton;
        protected FishBowlState state;

        //State stuff
        public GameObject locked;
        public GameObject opening;
        public GameObject unlocked;
        public TextMeshProUGUI lockedTimeText;
        public Text lockedText;
        public Text openNowText;
        public TextMeshProUGUI openWithDiamondText;
        public Text openText;
        public Text slotEmptyText;
        public Transform BubblePointingPosition;
        
        //State Data
        protected FishBowlTemplate fishBowlTemplate;

        //Rotating iTween stuff
        protected iTween rotateTo;
        protected float tickerRotationZ;
        protected float tickerTargetRotationZ;

        public bool IsPlayFlyingAnimation { get; private set; }

        /// <summary>
        /// Hooks the button and the image's spawn completion once, when the component wakes.
        /// </summary>
        void Awake()
        {
            slotButton.onClick.AddListener(OnSlotClicked);
            currentFishBowl.OnSpawnCompletedEvent += OnAnimationFinished;
        }

        

        /// <summary>
        /// Does nothing unless UpdateToLockedWithAnimation set the flag. During loading it defers
        /// to the loading-finished event instead of spawning under the loading screen.
        /// </summary>
        public void PlayFlyAnimation()
        {
            if (IsPlayFlyingAnimation)
            {
                if (Singleton<LoadingController>.Instance.isLoading)
                {
                    Debug.LogFormat("FishBowlSlot WaitForLoading");
                    Singleton<LoadingController>.Instance.OnLoadingFinishedEvent += StartFishBowlFlyingAnimationAfterLoadingCompleted;
                }
                else
                {
                    StartFishBowlFlyingAnimation();
                }
            }
        }

        void StartFishBowlFlyingAnimationAfterLoadingCompleted()
        {
            Debug.LogFormat("FishBowlSlot StartFishBowlFlyingAnimationAfterLoadingCompleted");
            // The handler unsubscribes itself first, so one deferred request spawns the bowl only
            // once.
            Singleton<LoadingController>.Instance.OnLoadingFinishedEvent -= StartFishBowlFlyingAnimationAfterLoadingCompleted;
            StartFishBowlFlyingAnimation();
        }

        void StartFishBowlFlyingAnimation()
        {
            Debug.LogFormat("FishBowlSlot StartFishBowlFlyingAnimation");
            if (currentFishBowl != null)
            {
                // Spawn is called with false, and the unlock sound plays only when there is a bowl
                // image to spawn.
                currentFishBowl.Spawn(false);
                MonoSingleton<AudioService>.Instance.PlaySound(Sound.UnlockFishBowl_1);
            }
            
        }

        /// <summary>
        /// The unlocked state shows no countdown, so the time text is left untouched.
        /// </summary>
        public void UpdateToUnlocked(FishBowlTemplate template)
        {
            fishBowlTemplate = template;
            SetState(FishBowlState.UNLOCKED);
            // The region id is derived from the template id through the FindRegionIdOfFishBowl
            // extension, and the image is picked from rarity and region.
            SetFishBowl(template.rarity, template.templateId.FindRegionIdOfFishBowl());
        }

        public void UpdateToEmpty()
        {
            // The template is cleared and the image is left as it was; SetState hides the
            // placeholder that holds it.
            fishBowlTemplate = null;
            SetState(FishBowlState.EMPTY);
        }

        public void UpdateToLocked(FishBowlTemplate template)
        {
            fishBowlTemplate = template;
            SetState(FishBowlState.LOCKED);
            SetTime(template.totalUnlockTimeSec);
            SetFishBowl(template.rarity, template.templateId.FindRegionIdOfFishBowl());
        }

        public void UpdateToLockedWithAnimation(FishBowlTemplate template)
        {
            UpdateToLocked(template);
            // Only the flag is raised here; nothing moves until PlayFlyAnimation is called.
            IsPlayFlyingAnimation = true;
        }

        public void UpdateToUnlocking(FishBowlTemplate template, int timeLeftUntilUnlockSec,int costToForceUnlock)
        {
            fishBowlTemplate = template;
            SetState(FishBowlState.OPENING);
            SetTime(timeLeftUntilUnlockSec);
            SetDirectOpenCost(costToForceUnlock);
            SetFishBowl(template.rarity, template.templateId.FindRegionIdOfFishBowl());
            // Entering the opening state cancels any pending arrival animation, so
            // PlayFlyAnimation becomes a no-op.
            IsPlayFlyingAnimation = false;
        }

		public void UpdateUnlockTimeLeftCounter(int timeLeftInSec)
		{
			// The text is only written while the object is active, but the clock view is updated
			// on every tick.
			if (gameObject.activeInHierarchy && gameObject.activeSelf)
			{
				SetTime(timeLeftInSec);
			}
			clockView.UpdateClockTimer(timeLeftInSec);
		}

		protected void SetFishBowl(FishBowlRarity rarity, sbyte regionId)
        {
            currentFishBowl.UpdateImage(rarity, regionId);
        }

        /// <summary>
        /// The blue background covers EMPTY and LOCKED, and the green one covers OPENING and
        /// UNLOCKED. The button's target graphic follows whichever background is visible, so press
        /// tinting lands on what the user sees.
        /// </summary>
        protected void SetState(FishBowlState state)
        {
            slotEmptyText.gameObject.SetActive(state == FishBowlState.EMPTY);
            BlueBackground.gameObject.SetActive((state == FishBowlState.EMPTY) || (state == FishBowlState.LOCKED));
            GreenBackground.gameObject.SetActive((state == FishBowlState.OPENING) || (state == FishBowlState.UNLOCKED));
            
            locked.SetActive(state == FishBowlState.LOCKED);
            opening.SetActive(state == FishBowlState.OPENING);
            unlocked.SetActive(state == FishBowlState.UNLOCKED);

            FishBowlPlaceholder.SetActive(state != FishBowlState.EMPTY);
            // Passing false keeps the local offset, so the placeholder snaps to the locked anchor
            // only in LOCKED and to the unlock anchor otherwise.
            FishBowlPlaceholder.transform.SetParent(state == FishBowlState.LOCKED ? FishBowlLockedPosition : FishBowlUnlockPosition, false);

            switch (state)
            {
                case FishBowlState.EMPTY:
                    slotButton.targetGraphic = BlueBackground;
                    break;
                case FishBowlState.LOCKED:
                    slotButton.targetGraphic = BlueBackground;
                    break;
                case FishBowlState.OPENING:
                    slotButton.targetGraphic = GreenBackground;
                    break;
                case FishBowlState.UNLOCKED:
                    slotButton.targetGraphic = GreenBackground;
                    break;
            }
        }

        protected void SetTime(int time)
        {
            lockedTimeText.text = GetTimeString(time);
        }

        protected void SetDirectOpenCost(int cost)
        {
            // A cost of 25 becomes "25<sprite=1>", which puts a TextMeshPro sprite after the
            // number.
            openWithDiamondText.text = string.Format("{0}<sprite=1>", cost);
        }

        /// <summary>
        /// Shows at most two units and drops zero ones. For example, 3725 gives h 1, m 2, s 5 and
        /// returns "1h 2mins" without the seconds. 3605 gives "1h 5s", 90 gives "1mins 30s" and 0
        /// gives "0s".
        /// </summary>
        protected string GetTimeString(float sec)
        {
            int h = Mathf.FloorToInt(sec / 60 / 60);
            int m = Mathf.FloorToInt(sec / 60 % 60);
            int s = Mathf.FloorToInt(sec % 60);
            if (h > 0)
            {
                if (m > 0)
                {
                    return string.Format("{0}h {1}mins", h, m);
                }
                else if (s > 0)
                {
                    return string.Format("{0}h {1}s", h, s);
                }
                else
                {
                    return string.Format("{0}h", h);
				}
            }
            else if (m > 0)
            {
                if (s > 0)
                {
					return string.Format("{0}mins {1}s", m, s);
				}
                else
                {
					return string.Format("{0}mins", m);
				}
            }
            else
            {
				return string.Format("{0}s", s);
			}
        }

        protected void OnSlotClicked()
        {
            if( (OnClicked) != null)
            {
                OnClicked();
            }
        }

        protected void OnAnimationFinished()
        {
            IsPlayFlyingAnimation = false;
            if( (OnAnimationCompleted) != null)
            {
                OnAnimationCompleted();
            }
        }

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            // Always a FORCE_CLICK on the slot button, whatever state the tutorial asks about.
            return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_CLICK, BubbleDefaultData, state, slotButton, transform);
        }
    }
}
