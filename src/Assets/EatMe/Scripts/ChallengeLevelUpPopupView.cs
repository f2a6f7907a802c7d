/*
 * Plays a level-up popup animation. UpdateView fills the badge, level numbers and reward amounts,
 * and hides the coin and cards objects. Play resets the window to a narrow, centred,
 * content-transparent state and starts the Timeline coroutine. Timeline plays the badge, widens
 * the window, fades in the content, pops in the coin and cards, then collapses the window, flies
 * it off to the right and raises AnimationCompleted. The width, opacity and position tweens come
 * from iTween, which calls SetWidth, SetContentOpacity and SetPosition by name on this GameObject,
 * so those methods must keep their names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Calleza.Packets;
using BranoVex.Util;
using TMPro;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using UnityEngine.UI;

namespace Assets.EatMe.Scripts
{
	public class ChallengeLevelUpPopupView : MonoBehaviour, IView
	{
        #region Events

        public event Action AnimationCompleted;

        #endregion

        #region Inspector Variables

        [SerializeField]
        private CanvasGroup canvasGroup;
        [SerializeField]
        private Animator badgeAnimator;
        [SerializeField]
        private Image badgeEmblemImage;
        [SerializeField]
        private Image badgeIconImage;
        [SerializeField]
        private Image badgeQuestionMarkImage;
        [SerializeField]
        private TextMeshProUGUI beforeLevelValue;
        [SerializeField]
        private TextMeshProUGUI afterLevelValue;
        [SerializeField]
        private Text objectiveValue;

        [SerializeField]
        private RectTransform windowRect;
        [SerializeField]
        private CanvasGroup contentCanvasGroup;

        [SerializeField]
        private Text subjectValue;
        [SerializeField]
        private Text messageValue;

        [SerializeField]
        private GameObject coinObject;
        [SerializeField]
        private TextMeshProUGUI coinAmountValue;
        [SerializeField]
        private GameObject cardsObject;
        [SerializeField]
        private TextMeshProUGUI cardsAmountValue;
        [SerializeField]
        private List<Image> cardImages;

        #endregion

        #region Unknown Methods

        void Start()
        {
			
            // Both texts are fixed localized strings, set once and not taken from the challenge
            // data.
            objectiveValue.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Challenge_LeveledUp");
			messageValue.text = SmartLocalization.LanguageManager.Instance.GetTextValue("Challenge_NewTopPrize");
        }

        [ContextMenu("Play")]
        public void Play()
        {
            // Puts the window back in its start pose; 260 is the same width Collapse ends on, so
            // replaying starts from where the last run left the width.
            SetPosition(Vector2.zero);
            SetWidth(260.0f);
            SetContentOpacity(0.0f);

            StartCoroutine(Timeline());
        }

        /// <summary>
        /// Total time before AnimationCompleted fires is 2.5 + 1.5 (Expand) + 0.25 + 0.25 + 1.0 +
        /// 0.5 (Collapse) + 0.5 (Flyout) = 6.5 seconds.
        /// </summary>
        IEnumerator Timeline()
        {
            badgeAnimator.Play("Arise", -1, 0.0f);

            // Gives the badge's "Arise" state 2.5 seconds before the window starts widening.
            yield return new WaitForSeconds(2.5f);

            yield return Expand();

            // UpdateView deactivated the coin; it is reactivated here and shrinks from 3x to
            // normal scale over 0.25 seconds.
            coinObject.SetActive(true);
            coinObject.transform.localScale = Vector3.one * 3.0f;
            iTween.ScaleTo(coinObject, iTween.Hash("scale", Vector3.one, "time", 0.25f));

            yield return new WaitForSeconds(0.25f);

            cardsObject.SetActive(true);
            cardsObject.transform.localScale = Vector3.one * 3.0f;
            iTween.ScaleTo(cardsObject, iTween.Hash("scale", Vector3.one, "time", 0.25f));

            yield return new WaitForSeconds(0.25f);

            // Keeps the expanded window with both rewards visible for one more second before
            // collapsing.
            yield return new WaitForSeconds(1.0f);

            yield return Collapse();

            yield return Flyout();

            // The null check covers the case with no subscribers; the popup controller subscribes
            // in its Start.
            if (AnimationCompleted != null)
            {
                AnimationCompleted();
            }
        }

        [ContextMenu("Show")]
        public void Show()
        {
            canvasGroup.alpha = 1.0f;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        [ContextMenu("Hide")]
        public void Hide()
        {
            canvasGroup.alpha = 0.0f;
            canvasGroup.interactable = false;
            canvasGroup.blocksRaycasts = false;
        }

        /// <summary>
        /// Widens from the current width to 920 over 0.5 seconds, then fades the content from its
        /// current alpha to 1. The content fade takes 0.5 seconds but the wait is 1 second, leaving
        /// a 0.5 second pause at full opacity.
        /// </summary>
        IEnumerator Expand()
        {
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", windowRect.sizeDelta.x,
                "to", 920.0f,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutQuad,
                "onupdate", "SetWidth"));

            yield return new WaitForSeconds(0.5f);

            iTween.ValueTo(gameObject, iTween.Hash(
                "from", contentCanvasGroup.alpha,
                "to", 1.0f,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutQuad,
                "onupdate", "SetContentOpacity"));

            yield return new WaitForSeconds(1.0f);
        }

        /// <summary>
        /// Reverses Expand: first fades the content out, then shrinks to 260. The 0.25 second
        /// shrink is not waited for, so it overlaps the start of Flyout.
        /// </summary>
        IEnumerator Collapse()
        {
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", contentCanvasGroup.alpha,
                "to", 0.0f,
                "time", 0.5f,
                "easetype", iTween.EaseType.easeOutQuad,
                "onupdate", "SetContentOpacity"));

            yield return new WaitForSeconds(0.5f);

            iTween.ValueTo(gameObject, iTween.Hash(
                "from", windowRect.sizeDelta.x,
                "to", 260.0f,
                "time", 0.25f,
                "easetype", iTween.EaseType.easeOutQuad,
                "onupdate", "SetWidth"));
        }

        /// <summary>
        /// Slides the window's anchored position from where it is to (720, 0) over 0.25 seconds,
        /// then waits 0.5 seconds before returning.
        /// </summary>
        IEnumerator Flyout()
        {
            iTween.ValueTo(gameObject, iTween.Hash(
                "from", windowRect.anchoredPosition,
                "to", new Vector2(720.0f, 0.0f),
                "time", 0.25f,
                "easetype", iTween.EaseType.easeOutQuad,
                "onupdate", "SetPosition"));

            yield return new WaitForSeconds(0.5f);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Exactly one of the icon and the question mark is enabled: the question mark for random
        /// challenges, the icon for the rest. The level shown before is ChallengeLevel - 1, so a
        /// level of 5 reads 4 then 5. Coin, card and fish-card rewards are all taken at the total
        /// stage count, the reward for clearing every stage.
        /// </summary>
        public void UpdateView(SM_CHALLENGE_INFO data)
        {
            const bool SHOW_QUESTION_MARK = true;

            badgeEmblemImage.sprite = data.ChallengeEmblemSprite;
            badgeIconImage.sprite = data.ChallengeIconSprite;
            badgeIconImage.enabled = data.IsRandomChallenge() == false;
            badgeQuestionMarkImage.enabled = data.IsRandomChallenge() == SHOW_QUESTION_MARK;
			
            beforeLevelValue.text = (data.ChallengeLevel - 1).ToString("0");
            afterLevelValue.text = data.ChallengeLevel.ToString("0");

            subjectValue.text = data.ChallengeName;

            var totalStages = data.GetTotalStages();

            // Coin and cards start hidden and are revealed by Timeline, so UpdateView should run
            // before Play.
            coinObject.SetActive(false);
            coinAmountValue.text = data.GetCoinsReward(totalStages).ToString("0");

            cardsObject.SetActive(false);
            cardsAmountValue.text = data.GetCardsReward(totalStages).ToString("0");

            var rareItems = data.GetFishCardsReward(totalStages);

            // Card image i is shown when any fish-card reward has a rarity whose int value equals
            // i. For example, rewards of rarity 0 and 2 enable images 0 and 2. A rarity at or
            // beyond the list count has no image.
            for (var loop = 0; loop < cardImages.Count; loop++)
            {
                cardImages[loop].enabled = rareItems.Any(type => (int)type.GetRarity() == loop);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Called by iTween each frame of the Flyout tween and directly from Play.
        /// </summary>
        void SetPosition(Vector2 value)
        {
            windowRect.anchoredPosition = value;
        }

        /// <summary>
        /// Sets the width through the anchors, keeping the pivot's position; used by the Expand and
        /// Collapse tweens.
        /// </summary>
        void SetWidth(float value)
        {
            windowRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, value);
        }

        /// <summary>
        /// Fades only the inner content group, not the whole popup's canvasGroup.
        /// </summary>
        void SetContentOpacity(float value)
        {
            contentCanvasGroup.alpha = value;
        }

        #endregion
    }
}
