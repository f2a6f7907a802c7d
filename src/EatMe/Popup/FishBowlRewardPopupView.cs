/*
 * Shows the rewards from opening a fish bowl one at a time, then a summary grid, and reports the
 * player's choice through events. UpdateRewards must be called before Exhibit. Exhibit then starts
 * the bowl's start animation, which shows the first reward. Each tap on the close button shows the
 * next reward, or once all are shown, starts the close animation, which slides the summary grid
 * into place. The feed and back buttons then raise the feed and close events. Shared flags on the
 * instance keep taps from starting overlapping coroutines.
 */
using EatMe.FishBowl;
using EatMe.Util;
using Calleza.Enums;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Popup
{
    /// <summary>
    /// Popup view for fish bowl rewards; coroutines drive its sequence, and Animator states and
    /// CanvasGroups handle what is shown.
    /// </summary>
    public class FishBowlRewardPopupView : BasicView, IFishBowlRewardPopupView, BranoVex.Util.IView
    {
        /// <summary>
        /// Indexed by the integer value of FishBowlRewardType, so it needs an entry at the value of
        /// each currency type shown, including RESERVED_26 for tournament tickets.
        /// </summary>
        public Sprite[] GemAndCoinIcons;
        public Animator animator;
        public Button CloseButton;
        public FishBowlImageView FishBowlImage;
        public TextMeshProUGUI RemainText;

        public GameObject GemAndCoinRewardObject;
        public Image GemAndCoinIcon;
        public Text GemAndCoinTitleText;
        public TextMeshProUGUI GemAndCoinAmountText;
        public Image TutorialFinger;
        public Text FingerText;

        public Image ItemRarityImage;
        public GameObject ItemRewardObject;
        public TextMeshProUGUI ItemAmountText;
        public Image ItemIcon;
        public Image ItemTicket;
        public Text ItemNameText;
        public Text ItemRarityText;
        public Image progressBarFill;
        public TextMeshProUGUI progressBarText;

        public FishIcon fishIcon;
        public CanvasGroup itemView;
        public CanvasGroup fishView;
        public CanvasGroup fishNewTagView;
        public CanvasGroup fishProgressBarView;
        public Text fishNewText;
        public Image fishRarityUpImage;

        public CanvasGroup rewardResultView;
        public RewardGridView rewardGridView;
        public Transform rewardResultFrom;
        public Transform rewardResultTo;

        public Button feedBtn;
        public Button backBtn;
        public Text feedText;
        public Text backText;

        public Sprite[] RankBackgrounds;
        public Sprite activeStarSprite;
        public Sprite deactiveStarSprite;
        public Image rankBackground;
        public Image[] starImages;
        public CanvasGroup rankPointView;
        public TextMeshProUGUI rankPointText;


        public event System.Action OnRequestClose;
        public event System.Action OnRequestFeedFish;
        public event System.Action<EatMe.Tutorial.LobbyTutorialAction> OnRequestLobbyTutorial;

        /// <summary>
        /// Set by UpdateRewards and read by index; currentRewardIndex points at the next reward to
        /// show and only goes up at the end of ShowReward.
        /// </summary>
        protected FishBowlRewardData[] rewards;
        protected FishBowlRewardData currentReward;
        protected int currentRewardIndex;

        /// <summary>
        /// Guards taps: true while any scripted animation runs, so OnCloseClicked, End and the feed
        /// and back buttons do nothing until it ends.
        /// </summary>
        protected bool isAnimationPlaying;
        protected bool isFingerUpdating;
        /// <summary>
        /// True for the whole of ShowReward, so NextReward cannot start a second reveal on top of
        /// one still running.
        /// </summary>
        protected bool isShowingReward;

        protected FishBowlRarity fishBowlRarity;
        /// <summary>
        /// Evolution stage the fish icon now shows; UpdateFishRankPointProgressBar compares against
        /// it to decide when to play the evolution animation.
        /// </summary>
        protected sbyte fishEvoId;

        private const string START_ANIMATION_STATE_NAME = "Start";
        private const string SHOW_REWARD_STATE_NAME = "ShowReward";
        private const string CLOSE_ANIMATION_STATE_NAME = "End";

        private const string CURRENCY_FORMAT = "+{0}";
        private const string GOLD_TITLE_KEY = "FishBowlReward_GoldTitle";
        private const string SHELL_TITLE_KEY = "FishBowlReward_ShellTitle";
        private const string TICKET_KEY = "Ticket";

        private const string PROGRESS_BAR_FORMAT = "{0:0}/{1:0}";
        private const string MAX = "MAX";

        /// <summary>
        /// Set by the feed button so BoardcastRequestCloseEvent raises OnRequestFeedFish before
        /// OnRequestClose.
        /// </summary>
        private bool requestedShowFeedPopup = false;
        private const int MAX_EFFECTED_FISH_VIEW = 3;

        /// <summary>
        /// Set once the summary grid starts sliding in, so later taps on the close button cannot
        /// run End again.
        /// </summary>
        private bool isRewardResultShown = false;

        private const string EVENT_ITEM_NAME_KEY = "EVENT_ITEM";

        #region public methods

        /// <summary>
        /// Also hides the summary view and clears isAnimationPlaying, so a popup reused after
        /// ForceClosePopup accepts taps again.
        /// </summary>
        public void UpdateRewards(FishBowlRewardData[] rewards, FishBowlRarity rarity, sbyte regionId)
        {
            this.rewards = rewards;
            fishBowlRarity = rarity;
            isAnimationPlaying = false;

            rewardGridView.UpdateRewards(rewards);
            // The bowl image is updated here but stays hidden until StartAnimation turns it on.
            SetFishBowlRarity(rarity, regionId);
            SetCanvasGroupActive(rewardResultView, false);
        }

        public void Exhibit()
        {         
            // Moves the popup to the end of its parent's children so it draws over its siblings.
            this.transform.SetAsLastSibling();
            currentRewardIndex = 0;

            // With no rewards there is nothing to reveal, so the popup logs a warning and asks to
            // close at once, without any animation.
            if (rewards.Length > 0)
            {
                StartCoroutine(StartAnimation());
            }
            else
            {
                BranoVex.Util.Debug.LogWarningFormat("Failed to display reward because rewards.Length == 0 : {0}", fishBowlRarity);
                BoardcastRequestCloseEvent();
            }
        }

        public void ForceClosePopup()
        {
            // Stops every running coroutine, including the tutorial finger loop; only
            // isShowingReward is reset here.
            StopAllCoroutines();
            isShowingReward = false;
        }

        #endregion

        #region unity methods

        private void Awake()
        {
            CloseButton.onClick.AddListener(OnCloseClicked);
            TutorialFinger.gameObject.SetActive(false);
            FingerText.gameObject.SetActive(false);
            FingerText.text = GetLocalization("Tap_To_Continue");
            fishNewText.text = GetLocalization("NEW");
            feedBtn.onClick.AddListener(OnFeedClicked);
            backBtn.onClick.AddListener(OnBackClicked);
            feedText.text = GetLocalization("FEED_FISH");
            backText.text = GetLocalization("BACK_TO_LOBBY");
        }
        #endregion

        #region private methods

        private void OnFeedClicked()
        {
            if (isAnimationPlaying == false)
            {
                requestedShowFeedPopup = true;
                BoardcastRequestCloseEvent();
            }
        }

        private void OnBackClicked()
        {
            if (isAnimationPlaying == false)
            {
                BoardcastRequestCloseEvent();
            }
        }

        /// <summary>
        /// One button does two jobs. While rewards remain, it reveals the next one. After the last
        /// reveal has finished and raised the index to rewards.Length, it starts the close
        /// sequence, once only.
        /// </summary>
        private void OnCloseClicked()
        {

            if (currentRewardIndex < rewards.Length)
            {
                if (isAnimationPlaying == false)
                {
                    NextReward();
                }
            }
            else
            {
                if (isRewardResultShown == false)
                {
                    End();
                }
            }
        }

        protected void SetFishBowlRarity(FishBowlRarity rarity, sbyte regionId)
        {
            FishBowlImage.UpdateImage(rarity, regionId);
            FishBowlImage.gameObject.SetActive(false);
        }

        protected void NextReward()
        {
            if (isShowingReward == false)
            {
                UpdateReward();
                StartCoroutine(ShowReward());
            }
        }

        /// <summary>
        /// Reads rewards[currentRewardIndex] before ShowReward increments it. For example, with 3
        /// rewards and index 0, the remaining counter shows 2.
        /// </summary>
        protected void UpdateReward()
        {
            currentReward = rewards[currentRewardIndex];
            SetRewardType();
            SetRemainReward( rewards.Length - currentRewardIndex - 1 );
            // Items, tickets, fish and event items share the item panel; anything else goes to the
            // currency panel.
            if( currentReward.IsItem || currentReward.IsTicket || currentReward.IsFish || currentReward.IsEventItem )
            {
                UpdateItemInfo( currentReward );
            }else
            {
                UpdateGemAndCoinsReward( currentReward );
            }
        }

        protected void SetRewardType()
        {
            // The currency panel is shown only for IsCurrency, so a reward matching none of these
            // flags leaves both panels hidden.
            GemAndCoinRewardObject.SetActive(currentReward.IsCurrency);
            ItemRewardObject.SetActive(currentReward.IsItem || currentReward.IsTicket || currentReward.IsFish || currentReward.IsEventItem);

        }

        protected void SetRemainReward( int count )
        {
            RemainText.text = count.ToString();
        }

        protected void End()
        {
            if (isAnimationPlaying == false)
            {
                // Clearing this ends the tutorial finger loop after its current wait, and the loop
                // then hides the finger.
                isFingerUpdating = false;
                StartCoroutine( CloseAnimation() );
            }
        }

        protected void UpdateGemAndCoinsReward( FishBowlRewardData data )
        {
            SetGemAndCoinIcon( data.Type );
            SetGemAndCoinTitle( data.Type );
            SetGemAndCoinValues();
        }

        protected void SetGemAndCoinIcon( FishBowlRewardType type )
        {
            // Tournament tickets take their sprite from the slot at RESERVED_26 instead of from
            // their own enum value.
            int iconIndex = ( type == FishBowlRewardType.TOURNAMENT_TICKET )?((int)FishBowlRewardType.RESERVED_26):((int)type);
            GemAndCoinIcon.sprite = GemAndCoinIcons[iconIndex];
        }

        protected void SetGemAndCoinTitle( FishBowlRewardType type )
        {
            switch( type )
            {
                case FishBowlRewardType.GOLD:
                    GemAndCoinTitleText.text = GetLocalization( GOLD_TITLE_KEY );
                    break;
                case FishBowlRewardType.PREMIUM_CURRENCY:
                    GemAndCoinTitleText.text = GetLocalization(SHELL_TITLE_KEY);
                    break;
                case FishBowlRewardType.TOURNAMENT_TICKET:
                    GemAndCoinTitleText.text = GetLocalization(TICKET_KEY);
                    break;
                // Other types leave the title text as it was from the previous reward.
                default:  break;
            }
        }

        protected void SetGemAndCoinValues()
        {
            // For example, a Count of 500 shows as "+500".
            GemAndCoinAmountText.text = string.Format(CURRENCY_FORMAT, currentReward.Count);
        }

        protected void UpdateItemInfo( FishBowlRewardData data )
        {
            if (data.IsItem || data.IsTicket || data.IsEventItem)
            {
                // A ticket shows the ticket image with the icon off; items and event items show
                // the icon with the ticket image off.
                ItemTicket.enabled = data.IsTicket;
                ItemIcon.enabled = (data.IsItem || data.IsEventItem);
                ItemIcon.sprite = GetItemIconSprite(data.ItemId, data.IsEventItem);
                ItemNameText.text = data.IsEventItem ? GetLocalization( EVENT_ITEM_NAME_KEY ) : ItemNameHelper.ToItemNameStr(data.ItemId);
                ItemAmountText.text = string.Format("x{0}", data.Count);

                var itemInfo = BranoVex.Util.Singleton<EatMe.GameData.PlayerGameDataService>.Instance.GetItemInfo((short)data.TemplateId);
                rankPointText.text = itemInfo != null ? itemInfo.RankPoints.ToString() : string.Empty;
                // The rank point badge appears only when item info is found and it gives more than
                // zero rank points.
                SetCanvasGroupActive(rankPointView, itemInfo != null && itemInfo.RankPoints > 0);

            }
            else if (data.IsFish)
            {             
                // The evolution stage is set from the points held before this reward, so the first
                // progress bar update finds no change and plays no evolution animation.
                fishEvoId = data.fishSet.GetEvolutionIdByRankPoint(data.BeforeRewardCount);
                fishIcon.SetFish((Character.FishType)data.ExtraValue, fishEvoId, data.fishSet.ActiveSkinId);
                ItemNameText.text = data.FishName;
                UpdateFishRankPointProgressBar(data.BeforeRewardCount);
                SetCanvasGroupActive(fishNewTagView, data.IsNewFish);
                SetCanvasGroupActive(fishProgressBarView, data.IsFeedingFish);
                // The rarity-up marker is never shown together with the new-fish tag.
                fishRarityUpImage.enabled = !data.IsNewFish && data.IsFishRarityUp;
            }

            SetCanvasGroupActive(itemView, data.IsItem || data.IsTicket || data.IsEventItem);
            SetCanvasGroupActive(fishView, data.IsFish);
            ItemRarityText.text = data.rarity.ToString();
            ItemRarityImage.sprite = ResourcesService.Instance.GetItemBGSprite(data.rarity);
        }
        protected Sprite GetItemIconSprite(int itemId, bool isEventItem)
        {
            return ResourcesService.Instance.GetShopItemIcon(isEventItem ? ProductType.RESERVED_1 : ProductType.ITEM, itemId);
        }

        /// <summary>
        /// Draws the fish's stars and rank bar for a running total of rank points.
        /// UpdateFishRankPoint calls it every frame, so crossing a stage threshold during that
        /// animation plays the evolution animation once.
        /// </summary>
        protected void UpdateFishRankPointProgressBar(float totalRankPoint)
        {
            //rarity에 따른 랭크 포인트 배경 변경
            rankBackground.sprite = RankBackgrounds[(int)currentReward.fishSet.Rarity];

            //진화 갯에 따른 rank표시, 물고기 활성화
            sbyte evoId = currentReward.fishSet.GetEvolutionIdByRankPoint(totalRankPoint);

            //active별 개수 표시
            int activeStarNum = currentReward.fishSet.GetStarOwned(currentReward.fishSet.GetRankLevelByRankPoint(totalRankPoint), evoId);

            // Stars past the evolution's maximum are hidden; visible stars below activeStarNum use
            // the active sprite.
            for (int i = 0; i < starImages.Length; i++)
            {
                starImages[i].sprite = i < activeStarNum ? activeStarSprite : deactiveStarSprite;
                starImages[i].gameObject.SetActive(i < currentReward.fishSet.GetMaxStarOfEvo(evoId));
            }

            if (evoId != fishEvoId)
            {
                fishEvoId = evoId;
                fishIcon.PlayEvoAnimation(evoId);
            }

            //표시 바
            float rankPointCost = currentReward.fishSet.GetRankPointCostInRankByTotalRankPoint(totalRankPoint);

            // A cost of zero means no further rank, so the text shows the localized MAX instead of
            // a fraction such as "30/100".
            if(rankPointCost != 0f)
            {
                progressBarText.text = string.Format(PROGRESS_BAR_FORMAT, currentReward.fishSet.GetRankPointInRankByTotalRankPoint(totalRankPoint), rankPointCost);
            }
            else
            {
                progressBarText.text = GetLocalization(MAX);
            }
            
            progressBarFill.fillAmount = currentReward.fishSet.GetRankPointRatio(totalRankPoint);
        }

        /// <summary>
        /// Unlisted rarities log a warning and fall back to the EatFood sound.
        /// </summary>
        protected Sound GetSoundByRarity(Rarity rarity)
        {
            switch (rarity)
            {
                case Rarity.COMMON: return Sound.Common;
                case Rarity.UNCOMMON: return Sound.Uncommon;
                case Rarity.RARE: return Sound.Rare;
                case Rarity.EPIC: return Sound.Epic;
                case Rarity.LEGENDARY: return Sound.Legendary;
                default:
                    BranoVex.Util.Debug.LogWarningFormat("== GetSoundByRarity(), unsupported rarity : {0} ==", rarity);
                    return Sound.EatFood;
            }
        }

        /// <summary>
        /// Animates the bar from the points held before the reward to that total plus Count. For
        /// example, 40 before and 20 gained over 0.25 s shows 50 at 0.125 s. The last call sets the
        /// bar exactly to the target.
        /// </summary>
        private IEnumerator UpdateFishRankPoint(float time)
        {
            float ratio = 0;
            float curr = currentReward.BeforeRewardCount;
            float target = curr + currentReward.Count;
            float timer = 0f;
            while (timer < time)
            {
                timer += Time.deltaTime;
                ratio = timer / time;
                curr = Mathf.Lerp(currentReward.BeforeRewardCount, target, ratio);
                UpdateFishRankPointProgressBar(curr);
                yield return null;
            }
            UpdateFishRankPointProgressBar(target);
        }

        private IEnumerator StartAnimation()
        {
            EatMe.Scripts.Util.MonoSingleton<BranoVex.Audio.AudioService>.Instance.PlaySound(Sound.UnlockFishBowl_1);

            isAnimationPlaying = true;
            isRewardResultShown = false;

            FishBowlImage.gameObject.SetActive(true);
            FishBowlImage.Spawn(true);
            animator.Play(START_ANIMATION_STATE_NAME);
            // Waits for the length that layer 0 reports for its current state before showing the
            // first reward.
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
            NextReward();

            isAnimationPlaying = false;
        }

        /// <summary>
        /// Waits up to sec seconds and ends early on a left mouse press or touch. The first yield
        /// skips the frame in which it starts, so the tap that led here is not counted. The last
        /// yield waits one more frame before the caller continues.
        /// </summary>
        private IEnumerator WaitForSecondsOrTap(float sec)
        {
            yield return null;
            float timer = 0f;
            bool isMouseDown = false;
            while (timer < sec && isMouseDown == false)
            {
                timer += Time.deltaTime;
                yield return null;
                isMouseDown = Input.GetMouseButtonDown(0);
            }

            yield return null;
        }

        private IEnumerator ShowReward()
        {
            // The first reward comes out during the start animation; later ones play their own
            // sound and a pop of the bowl.
            if (currentRewardIndex > 0)
            {
                EatMe.Scripts.Util.MonoSingleton<BranoVex.Audio.AudioService>.Instance.PlaySound(Sound.UnlockFishBowl_3);
                FishBowlImage.Pop();
            }
            isShowingReward = true;
            isAnimationPlaying = true;
            // Played from normalized time 0 so the reveal animation restarts for every reward,
            // even when the state is already active.
            animator.Play(SHOW_REWARD_STATE_NAME, 0, 0f);
            yield return new WaitForSeconds(animator.GetCurrentAnimatorStateInfo(0).length);
            // Only plain items play a rarity sound.
            if (currentReward.IsItem)
            {
                var sound = GetSoundByRarity(currentReward.rarity);
                if (sound != Sound.None)
                {
                    EatMe.Scripts.Util.MonoSingleton<BranoVex.Audio.AudioService>.Instance.PlaySound(sound);
                }
            }

            yield return StartCoroutine(WaitForSecondsOrTap(1 / 4f));

            // Only fish already owned without a rarity increase animate their rank bar; new fish
            // and rarity-up fish keep the bar as it was before the reward.
            if (currentReward.IsFish && !currentReward.IsNewFish && !currentReward.IsFishRarityUp)
            {
                yield return StartCoroutine(UpdateFishRankPoint(1 / 4f));
                yield return StartCoroutine(WaitForSecondsOrTap(1 / 4f));
            }

            // In the tutorial bowl the finger hint starts once; isFingerUpdating keeps later
            // reveals from starting another loop.
            if (fishBowlRarity == FishBowlRarity.TUTORIAL && isFingerUpdating == false)
            {
                StartCoroutine(UpdateFinger());
            }

            isShowingReward = false;
            isAnimationPlaying = false;
            // Increment comes last so a tap during the reveal still sees the same index.
            currentRewardIndex++;
        }
         
        private void BoardcastRequestCloseEvent()
        {
            // The feed request is raised before the close request and cleared, so a later plain
            // close does not feed again.
            if (requestedShowFeedPopup)
            {
                requestedShowFeedPopup = false;
                if (OnRequestFeedFish != null)
                {
                    OnRequestFeedFish.Invoke();
                }
            }

            if (OnRequestClose != null)
            {
                OnRequestClose.Invoke();
            }

            // Fish icons are unloaded after the listeners have been told to close.
            fishIcon.UnloadFishIcon();
            rewardGridView.UnloadFishIcon();
        }

        private IEnumerator RewardResultAnimation(float time)
        {
            isAnimationPlaying = true;
            isRewardResultShown = true;

            // Starts from the From transform's position and scale before it is made visible, so no
            // frame shows a leftover pose.
            rewardResultView.transform.localPosition = rewardResultFrom.localPosition;
            rewardResultView.transform.localScale = rewardResultFrom.localScale;
            SetCanvasGroupActive(rewardResultView, true);

            // Hides the single-reward panels so only the summary grid stays on screen.
            GemAndCoinRewardObject.SetActive(false);
            ItemRewardObject.SetActive(false);

            float timer = 0f;
            float ratio = 0f;
            yield return null;
            // Lerp clamps the ratio, so the last frame, where the timer passes time, lands exactly
            // on the To position and scale.
            while (timer < time)
            {
                timer += Time.deltaTime;
                ratio = timer / time;
                rewardResultView.transform.localPosition = Vector3.Lerp(rewardResultFrom.localPosition, rewardResultTo.localPosition, ratio);
                rewardResultView.transform.localScale = Vector3.Lerp(rewardResultFrom.localScale, rewardResultTo.localScale, ratio);
                yield return null;
            }

            isAnimationPlaying = false;
        }

        private IEnumerator CloseAnimation()
        {
            isAnimationPlaying = true;
            SetCanvasGroupActive(rewardResultView, false);
            FishBowlImage.Despawn();
            animator.Play(CLOSE_ANIMATION_STATE_NAME);
            // The end animation can be skipped by a tap; the summary grid then slides in over a
            // quarter second.
            yield return StartCoroutine(WaitForSecondsOrTap(animator.GetCurrentAnimatorStateInfo(0).length));
            // Cleared here, but RewardResultAnimation sets it again at once for the slide.
            isAnimationPlaying = false;
            FishBowlImage.gameObject.SetActive(false);
            yield return StartCoroutine(RewardResultAnimation(1 / 4f));

        }

        private IEnumerator UpdateFinger()
        {
            TutorialFinger.gameObject.SetActive(true);
            FingerText.gameObject.SetActive(true);
            isFingerUpdating = true;
            while (isFingerUpdating)
            {
                // Rocks the finger between -25 degrees on z for a quarter second and upright for
                // half a second until End clears the flag.
                TutorialFinger.transform.localEulerAngles = Vector3.back * 25f;
                yield return new WaitForSeconds(1 / 4f);
                TutorialFinger.transform.localEulerAngles = Vector3.zero;
                yield return new WaitForSeconds(1 / 2f);
            }
            TutorialFinger.gameObject.SetActive(false);
            FingerText.gameObject.SetActive(false);
        }
        #endregion
    }
}

/// <summary>
/// Small holder for an icon, a title and a value text, with setters that write straight to those
/// fields.
/// </summary>
public class FishBowlRewardValueView : MonoBehaviour
{
    public UnityEngine.UI.Image Icon;
    public UnityEngine.UI.Text TitleText;
    public TMPro.TextMeshProUGUI ValueText;

    public void SetActive(bool flag)
    {
        this.gameObject.SetActive(flag);
    }

    public void SetTitle(string title)
    {
        TitleText.text = title;
    }

    public void SetValue( string value )
    {
        ValueText.text = value;
    }
}
