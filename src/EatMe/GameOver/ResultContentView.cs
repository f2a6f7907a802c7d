/*
 * Drives one player's card in the results carousel. SetParameters places the card by its slot
 * index, fills its labels and resets it to the deselected, scaled-down state. The carousel then
 * calls OnPositionChanged when the selection moves and OnDistanceUpdated while it scrolls.
 * Selecting a card scales it up and sends its stats to the shared PlayerStatsRewardView; on the
 * first selection after PlayStatsAnimation, it also starts that view's experience and new-record
 * animations. Cards are hidden and shown through a CanvasGroup rather than by deactivating the
 * GameObject.
 */
using EatMe.Character;
using System;
using System.Collections.Generic;
using EatMe.Scripts;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace EatMe.GameOver
{
    public class ResultContentView : MonoBehaviour
    {
        /// <summary>
        /// Card slot in the carousel, compared with the selected slot and used for the x position
        /// and the background choice.
        /// </summary>
        private int index;
        private int currentSelected;
        private bool isSelected;
        private PlayerResultStats playerStats;

        public TextMeshProUGUI rank;
        public TextMeshProUGUI ordinal;
        public Text pName;
        public FishIcon fishIcon;
        public TextMeshProUGUI kills;
        public TextMeshProUGUI trophyGain;
        public TextMeshProUGUI fishRankText;

        public Image FishBg;
        public Image MedalBg;
        public Image RibbonBg;

        public Color MyPlayerNameColor;

        /// <summary>
        /// Indexed by SetBgSprites: entries 0 to 2 serve the first three slots and entry 3 serves
        /// every later one.
        /// </summary>
        public List<Sprite> MedalBgList = new List<Sprite>(5);
        public List<Sprite> RibbonBgList = new List<Sprite>(5);
        public List<Color> FishBgBoarder;

        [Range(0, 2)]
        public float transitDelay;

        private Animator anim;

        private PlayerStatsRewardView statsView;
        private Action<int> UpdatePosition;
        private Action<long> RequestProfile;

        private AnimatorStateInfo state;
        /// <summary>
        /// Compared with fullPathHash, so the animator states must sit on the Base Layer under
        /// these names.
        /// </summary>
        private int focusHash = Animator.StringToHash("Base Layer.Medal_Focus");
        private int idleHash = Animator.StringToHash("Base Layer.Medal_Idle");
        /// <summary>
        /// Selected cards scale to 0.9 and other cards to 0.6, each over 1 s.
        /// </summary>
        private float scaleFactor = 0.9f;
        private float scaleDownTo = 0.6f;
        private bool playStatsAnimation;
        private CanvasGroup canvasGroup;
        /// <summary>
        /// The scroll distance is divided by this to give the card's y offset.
        /// </summary>
        private float yPosFactor = 9f;
        /// <summary>
        /// Horizontal spacing between cards, so slot 2 sits at x 450.
        /// </summary>
        private float objSize = 225f;
        private static string[] OrdinalArray = new string[] {"st", "nd", "rd", "th"};

        public bool IsUsed { get; private set; }

        void Awake()
        {
            anim = GetComponentInChildren<Animator>();
            pName.GetComponent<Button>().onClick.AddListener(OnNameClicked);
            // The CanvasGroup lets SetActive hide the card while its object and animator stay
            // active.
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        }

        public void RegisterListeners(Action<int> updatePosition, PlayerStatsRewardView rewardView, Action<long> requestProfile)
        {
            statsView = rewardView;
            UpdatePosition = updatePosition;
            RequestProfile = requestProfile;
        }

        /// <summary>
        /// Clears the reward view and the position callback, unloads the fish icon and hides the
        /// card so it can be reused.
        /// </summary>
        public void DeregisterListeners()
        {
            statsView = null;
            UpdatePosition = null;
            IsUsed = false;
            fishIcon.UnloadFishIcon();
            SetActive(IsUsed);
        }

        public void SetParameters(int i, PlayerResultStats stats = null)
        {
            index = i;
            transform.localScale = Vector3.one * scaleDownTo;
            gameObject.transform.GetComponent<RectTransform>().localPosition = new Vector3(objSize * i, 0, 0);

            if (stats != null)
            {
                playerStats = stats;

                rank.text = "" + stats.Rank;
                ordinal.text = GetOrdinalValueFor(stats.Rank);
                pName.text = stats.Name;
                kills.text = stats.KillCount + "x";
                // Non-negative gains get a plus sign, so 5 becomes "+5" and -3 stays "-3".
                trophyGain.text = stats.TrophiesGained >= 0 ? "+" + stats.TrophiesGained : stats.TrophiesGained.ToString();
                fishRankText.text = stats.FishRank.ToString();
                ShowFish(stats.FishType, stats.SkinId, stats.Evolution);
                SetBgSprites();

            }

            // The local player's name uses MyPlayerNameColor; other players and missing stats use
            // white.
            pName.color = stats != null && stats.IsMyPlayer? MyPlayerNameColor: Color.white;

            IsUsed = true;
            SetActive(IsUsed);

            isSelected = false;
            // Makes a freshly set card start unselected, scaled down and idle.
            OnDeselect();
        }

        public void OnPositionChanged(int currentPos)
        {
            currentSelected = currentPos;

            // Acts only on changes: the card is selected when the position reaches its slot and
            // deselected when the position leaves it.
            if (index == currentPos && !isSelected)
            {
                OnSelect();
            }
            else if (currentPos != index && isSelected)
            {
                OnDeselect();
            }
        }

        public void OnDistanceUpdated(int dist)
        {
            // Raises the card by the distance divided by 9, so a card 450 units from its snap
            // position sits at y 50.
            transform.localPosition = new Vector3(transform.localPosition.x, (dist / yPosFactor), transform.localPosition.z);
            state = anim.GetCurrentAnimatorStateInfo(0);


            // Corrects the animator when it disagrees with the selection; for example, a card
            // still focused after the selection moved away goes idle.
            if (state.fullPathHash == focusHash && index != currentSelected)
            {
                SetIdle();
            }
            else if (state.fullPathHash == idleHash && index == currentSelected)
            {
                SetFocus();
            }
        }

        private void OnSelect()
        {
            if (!isSelected)
            {
                isSelected = true;

                iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * scaleFactor, "time", 1f));
                statsView.SetData(playerStats);

                // The stats animations run only once, on the first selection after
                // PlayStatsAnimation.
                if (playStatsAnimation)
                {
                    StartExpAnimation();
                    StartNewRecordAnimation();
                    playStatsAnimation = false;
                }

                SetFocus();
            }
        }

        private void OnDeselect()
        {
            isSelected = false;

            iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one * scaleDownTo, "time", 1f));
            SetIdle();
        }

        /// <summary>
        /// Returns the English suffix: 1 gives "st", 22 gives "nd" and 3 gives "rd". A last digit
        /// of 0 or above 3, and every number from 4 to 20, gives "th", so 12 gives "th".
        /// </summary>
        private string GetOrdinalValueFor(int no)
        {
            int lastDigit = no % 10;

            if (lastDigit == 0 || lastDigit > 3 || (no > 3 && no <= 20))
            {
                return OrdinalArray[3];
            }

            return OrdinalArray[lastDigit - 1];
        }

        private void ShowFish(int fishType, sbyte skinId, sbyte evoId)
        {
            fishIcon.SetFish((FishType) fishType, evoId, skinId);
        }

        private void SetBgSprites()
        {
            // Slots 0 to 2 get their own background, and any other slot uses entry 3.
            int idx = index >= 0 && index < 3
                ? index
                : 3;

            // Skips all three when any list is empty; a non-empty list needs at least four entries
            // to serve slot 3.
            if (FishBgBoarder.Count > 0 && MedalBgList.Count > 0 && RibbonBgList.Count > 0)
            {
                FishBg.color = FishBgBoarder[idx];
                MedalBg.sprite = MedalBgList[idx];
                RibbonBg.sprite = RibbonBgList[idx];
            }
        }

        public void SetFocus()
        {
            _crossFade("Medal_Focus");
        }

        public void SetIdle()
        {
            _crossFade("Medal_Idle");
        }

        public void SetTop5()
        {
            _crossFade("Medal_Rewards");
        }

        /// <summary>
        /// transitDelay is the cross-fade duration; nothing happens when no child Animator was
        /// found.
        /// </summary>
        private void _crossFade(string animStr)
        {
            if (null != anim)
            {
                anim.CrossFade(animStr, transitDelay);
            }
        }

        /// <summary>
        /// Asks the carousel owner to move to this card's slot.
        /// </summary>
        public void OnClikced()
        {
            if (UpdatePosition != null)
            {
                UpdatePosition(index);
            }
        }

        public void PlayStatsAnimation()
        {
            playStatsAnimation = true;
        }

        public void PlayFishAnimation()
        {
            fishIcon.PlayEatingAnimation();
            // Plays the eating sound for the fish that the icon shows.
            Scripts.Util.MonoSingleton<BranoVex.Audio.AudioService>.Instance.PlaySoundFxForEating(FoodType.Fish,
                (FishType)fishIcon.FishId);
        }

        protected void StartExpAnimation()
        {
            statsView.StartExpAnimation(playerStats);
        }

        protected void StartNewRecordAnimation()
        {
            statsView.StartNewRecordAnimation(playerStats);
        }

        void OnNameClicked()
        {
            if (RequestProfile != null && playerStats != null)
            {
                RequestProfile(playerStats.PlayerId);
            }
        }

        /// <summary>
        /// Hidden cards are transparent and ignore input and raycasts.
        /// </summary>
        public void SetActive(bool flag)
        {
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }
    }
}
