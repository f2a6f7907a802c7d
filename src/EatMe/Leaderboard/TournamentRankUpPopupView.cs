/*
 * Plays the tournament rank-up animation. A Spine tier emblem spawns with the star slots set to
 * the starting count, and the new stars then drop in one after another. When the tier changes, the
 * old emblem is filled to 5 stars before the new tier's emblem spawns empty and fills to the final
 * count. Every step is chained through Spine completion callbacks and coroutines, and a click on
 * the background raises OnRequestCloseEvent for the controller.
 */
using System.Collections;
using System.Linq;
using EatMe.GameData;
using BranoVex.Util;
using SmartLocalization;
using Spine;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using System;
using Debug = UnityEngine.Debug;

namespace EatMe.Leaderboard
{
    public class TournamentRankUpPopupView : MonoBehaviour, ITournamentRankUpPopupView, IView
    {
        public SkeletonGraphic AnimatedView;
        public TierMapping[] MappedTiersSkins;
        public Button Background;
        public SkeletonGraphic[] StarAnimatedViews;
        public Text RankedText;
        public float TextEnableDelay;
        public float DelayBetweenStarDrops;

        [Serializable]
        public class TierMapping
        {
            /// <summary>
            /// Skin name set on the emblem skeleton for this tier; every tier shown needs an entry,
            /// because PlaySpawnAnimation uses First.
            /// </summary>
            public string Mapping;
            public TournamentTier Tier;
        }

        public event Action OnRequestCloseEvent;

        private const string DIAMOND_SPAWN = "Diamond_Spawn";
        private const string STAR_ENTER = "Star_Enter";
        private const string STAR_EMPTY = "Star_Empty_Static";
        private const string STAR_FILLED = "Star_Static";

        void Start()
        {
        }

        public void Show(TournamentTier startTier, TournamentTier endTier, int startStars, int endStars)
        {
            //since we are only revealing/ending on 5, 5. so lets start on 5/0
            StartCoroutine(PlaySpawnAnimation(startTier, startStars, () =>
            {
                RankedText.gameObject.SetActive(true);
                if (startTier == endTier)
                {
                    AnimateStars(startStars, endStars);
                }
                else
                {
                    // On a tier change, the stars fill up to the fifth slot, and only that last
                    // star's completion starts the next tier's spawn.
                    AnimateStars(startStars, 5, () =>
                    {
                        StartCoroutine(PlaySpawnAnimation(endTier, 0, () =>
                        {
                            RankedText.gameObject.SetActive(true);
                            if (endStars != 0)
                            {
                                AnimateStars(0, endStars);
                            }
                        }));
                    });
                }
            }));
        }

        private IEnumerator PlaySpawnAnimation(TournamentTier tier, int stars, Action onComplete)
        {
            // Waits one frame at a time until the skeleton is valid, because setting a skin or
            // animation before that would fail.
            while (!AnimatedView.IsValid)
            {
                yield return 0;
            }
            const string Format = "Rank_Text";
            RankedText.gameObject.SetActive(false);
            RankedText.text = string.Format(LanguageManager.Instance.GetTextValue(Format), tier);
            Debug.Log("Tier: " + tier);
            AnimatedView.Skeleton.SetSkin(MappedTiersSkins.First(t => t.Tier == tier).Mapping);
            // onComplete runs when the spawn animation ends, while the star setup below runs in
            // parallel.
            AnimatedView.AnimationState.SetAnimation(0, DIAMOND_SPAWN, loop:false).Complete += (x, y, z) =>
            {
                onComplete();
            };
            StartCoroutine(SetupStars(stars));
        }

        /// <summary>
        /// All stars are hidden at once and then shown together after TextEnableDelay, with the
        /// first `stars` slots filled and the rest empty.
        /// </summary>
        private IEnumerator SetupStars(int stars)
        {
            foreach (var starAnimatedView in StarAnimatedViews)
            {
                SpineUtil.Hide(starAnimatedView, true);
            }

            yield return new WaitForSeconds(TextEnableDelay);

            for (int i = 0; i < StarAnimatedViews.Length; i++)
            {
                var starAnimatedView = StarAnimatedViews[i];
                SpineUtil.Hide(starAnimatedView, false);
                starAnimatedView.AnimationState.SetAnimation(0, i < stars ? STAR_FILLED : STAR_EMPTY, loop:false);
            }
        }

        private void AnimateStars(int startStars, int endStars, Action onComplete = null)
        {
            // An end count below the start count is treated as filling every remaining slot.
            if (endStars < startStars)
            {
                endStars = StarAnimatedViews.Length;
            }
            int offset = 0;
            // Star i drops after DelayBetweenStarDrops multiplied by its order. For example, start
            // 3 and end 5 animate indices 3 and 4 after D and 2D, and only index 4 carries
            // onComplete. If start equals end, nothing animates and onComplete is not called.
            for (int i = startStars, s = endStars-1; i <= s; i++)
            {
                StartCoroutine(AnimateStarIn(i, DelayBetweenStarDrops * ++offset, i == s ? onComplete : null));
            }
        }

        private IEnumerator AnimateStarIn(int index, float delay, Action onComplete = null)
        {
            yield return new WaitForSeconds(delay);
            var entry = StarAnimatedViews[index].AnimationState.SetAnimation(0, STAR_ENTER, loop:false);
            if (onComplete != null)
            {
                // The callback is tied to the star-enter animation's completion, not to the end of
                // the delay.
                entry.Complete += (x, y, z) => {
                    onComplete();
                };
            }
           
        }

        void Awake()
        {
            Background.onClick.AddListener(() =>
            {
                // Raises the close request that the controller turns into Hide.
                OnRequestCloseEvent();
            });
        }
    }
}
