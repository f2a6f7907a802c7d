/*
 * Shows a fish's rank progress with two bars on the same scale. The pending bar animates as food
 * is queued, and the main bar animates only when a feed is confirmed. The pending pair of point
 * fields follows the first bar and the current/target pair follows the second. The queued total
 * decides whether the feed button is enabled and whether labels turn green. While food is queued,
 * the main bar's sprite is left alone by label updates. SetFishData must be called before the
 * other public methods, since all of them read the stored fish set. A rank-up event fires whenever
 * the main bar's animated value enters a different rank.
 */
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Calleza.Enums;
using EatMe.Util;
using BranoVex.Util;

namespace EatMe.FishCollection
{
    public class FishSetDetailsFeedingView : BasicView
    {
        public Text nearMaxText;
#pragma warning disable
        public Button resetBtn, feedBtn;
        public Transform progressBarTransform;
        public Image pendingProgressBar;
        public Image progressBar;
        public TextMeshProUGUI progressBarText;
        public Text fishRarityANDNameText, fishStarANDLevelText;
        public TextMeshProUGUI  levelText;

        public Sprite blue;
        public Sprite orange;
        public Sprite red;
        public ParticleSystem feedFoodParticle;

        public BubbleMsgViewData msgDataForProgressBar;
        public BubbleMsgViewData msgDataForFeedBtn;
        public CanvasGroup starView;

#pragma warning restore

        /// <summary>
        /// {0} is the points inside the current rank, {1} is that rank's cost and {2} is a color;
        /// the "0" format prints whole numbers.
        /// </summary>
        const string PROGRESS_TEXT_FORMAT = "<color={2}>{0:0}</color>/{1:0}";
        const string RARITY_N_NAME_FORMAT = "{0} {1}";
        const string STARS_N_LEVEL_FORMAT = "{0}: {1}   |   {2}: {3}";
        const string STARS_N_LEVEL_FORMAT_NORMAL = "<color={2}>{0} of {1}</color>";
        const string STARS_N_LEVEL_FORMAT_MAX = "<color={2}>{0} {1}</color>";
        const string PLUS_ONE = "+1";
        const string MAX = "MAX";
        
        private const float PROGRESS_BAR_TWEEN_DURATION_IN_SEC = 0.5f;

        public event System.Action OnRequestResetFeedEvent;
        public event System.Action OnRequestCofirmFeedEvent;
        public event System.Action OnRankUpEvent;

        /// <summary>
        /// Main bar's last animated value and the value it is animating toward.
        /// </summary>
        private float currentRankPoints, targetRankPoints;
        /// <summary>
        /// Same pair for the pending bar; each new pending tween starts from the value the last one
        /// reached.
        /// </summary>
        private float pendingCurrentRankPoints, pendingTargetRankPoints;
        
        /// <summary>
        /// Particles still to emit; Emit removes one per frame.
        /// </summary>
        private int pendingEmitFoodCount = 0;
        private const int DEFAULT_FOOD_EMITION = 10;
        private Coroutine emitTask;

        private FishSet fishSet;
        private Coroutine tweenPendingBar;
        private Coroutine tweenProgressBar;
        private int totalPendingFoodPoint;

        /// <summary>
        /// True while queued points are above zero. It turns the label green and keeps label
        /// updates from changing the main bar's sprite.
        /// </summary>
        private bool IsPendingFeeding;
        /// <summary>
        /// Rank last seen by the main bar, compared against on every progress update.
        /// </summary>
        private int rank;

        private const string GREEN = "#00ff00";
        private const string WHITE = "#ffffff";
        private const string YELLOW = "#FFE757";
        private const string RED = "#F84F69";

        #region Client Methods

        private void Awake()
        {
            resetBtn.onClick.AddListener(OnResetClicked);
            feedBtn.onClick.AddListener(OnFeedClicked);
            nearMaxText.text = GetLocalization("NEAR_MAX");
        }

        /// <summary>
        /// The pending tween is stopped first so it cannot overwrite the bars after they are
        /// restored from the fish set. Listeners are told afterwards.
        /// </summary>
        private void OnResetClicked()
        {
            if (tweenPendingBar != null)
            {
                this.StopCoroutine(tweenPendingBar);
                tweenPendingBar = null;
            }
            SetFishData(fishSet);
            
            if (OnRequestResetFeedEvent != null)
            {
                OnRequestResetFeedEvent();
            }
        }

        private void OnFeedClicked()
        {
            if (OnRequestCofirmFeedEvent != null)
            {
                OnRequestCofirmFeedEvent();
            }
        }

        /// <summary>
        /// The button is enabled only when something is queued and the fish can still be fed.
        /// </summary>
        private void UpdateFeedButtonEnable(int total)
        {
            totalPendingFoodPoint = total;
            feedBtn.interactable = totalPendingFoodPoint > 0 && fishSet.FeedingAvailable;

            IsPendingFeeding = totalPendingFoodPoint > 0;

        }

        #region Progress Bar
        /// <summary>
        /// A max of 0, or a current value at the max, gives a red value with no "of" part;
        /// otherwise the yellow form is used, so (3, 5) reads "3 of 5".
        /// </summary>
        private string GetStarLevelText(int curr, int max)
        {
            if (max == 0 || curr == max)
            {
                return string.Format(STARS_N_LEVEL_FORMAT_MAX, curr, string.Empty, RED);
            }
            return string.Format(STARS_N_LEVEL_FORMAT_NORMAL, curr, max, YELLOW);
        }
        
        public void SetFishData(FishSet fishSet)
        {
            this.fishSet = fishSet;
            FeedFoodReset();
            // update UIs
            fishRarityANDNameText.text = string.Format(RARITY_N_NAME_FORMAT, GetLocalization(string.Format("FishCardRarity_{0}", fishSet.Rarity)), fishSet.Name);
            // Rank is zero-based, so 1 is added for display; rank 2 with a rarity max rank of 4
            // reads "3 of 5".
            fishStarANDLevelText.text = string.Format(STARS_N_LEVEL_FORMAT, GetLocalization("Stars"), GetStarLevelText(fishSet.Rank + 1, fishSet.RarityMaxRank + 1), 
                                            GetLocalization("Level"), GetStarLevelText(fishSet.Level, fishSet.RankMaxLevel));

            // Rank baseline for detecting rank-ups. Below it, both point pairs are set to the
            // stored total so the next tweens start from the real value.
            rank = fishSet.GetRankLevelByRankPoint(fishSet.TotalRankPoints);
            currentRankPoints = targetRankPoints = fishSet.TotalRankPoints;
            pendingCurrentRankPoints = pendingTargetRankPoints = fishSet.TotalRankPoints;
            
            pendingProgressBar.fillAmount = progressBar.fillAmount = fishSet.GetRankPointRatio(fishSet.TotalRankPoints);
            levelText.text = PLUS_ONE;

            // The star view is hidden once the fish is at its rarity's max rank.
            SetCanvasGroupActive(starView, rank < fishSet.RarityMaxRank);
            // Draws the label for the stored total. The rank matches the baseline just set, so no
            // rank-up is raised here.
            OnProgressValueUpdate(fishSet.TotalRankPoints);
        }

        public void FeedFoodForPending(int foodPoints)
        {
            // Adds the new points to the queued total before the tween starts, so the label is
            // drawn in the pending color.
            UpdateFeedButtonEnable(totalPendingFoodPoint + foodPoints);
            pendingTargetRankPoints += foodPoints;
            // Particle count: under 10 points gives one particle per point, otherwise 10 plus a
            // tenth of the points, rounded, so 120 points queue 22 particles.
            pendingEmitFoodCount += foodPoints < DEFAULT_FOOD_EMITION ?  foodPoints : DEFAULT_FOOD_EMITION + Mathf.RoundToInt(foodPoints / 10.0f);

            // Restart the tween task
            if (tweenPendingBar != null)
            {
                this.StopCoroutine(tweenPendingBar);
                tweenPendingBar = null;
            }

            // Restarts from the point the stopped tween had reached, so the bar moves on from
            // there instead of jumping.
            tweenPendingBar = this.StartCoroutine(TweenProgressBar(pendingProgressBar, pendingCurrentRankPoints,  pendingTargetRankPoints, PROGRESS_BAR_TWEEN_DURATION_IN_SEC, OnPendingValueUpdate));
            // Only one Emit runs at a time; a running one also uses up the count just added.
            if (emitTask == null)
            {
                emitTask = StartCoroutine(Emit()); 
            }
        }

        public void FeedFoodReset()
        {
            UpdateFeedButtonEnable(0);
        }

        public void FeedFoodConfirm(int foodPoint)
        {
            // The target is capped at the max rank's point cost; 900 plus 200 with a cap of 1000
            // gives 1000. The queued total is then cleared, so the main bar's updates use the
            // normal colors and sprites.
            targetRankPoints = Mathf.Min(targetRankPoints + foodPoint, fishSet.GetRankInfo(fishSet.RarityMaxRank).pointsCost);
            
            // Confirm food feeding operation
            FeedFoodReset();
            
            // The confirm tween restarts from currentRankPoints, the value the main bar last
            // reached.
            if (tweenProgressBar != null)
            {
                this.StopCoroutine(tweenProgressBar);
                tweenProgressBar = null;
            }
            tweenProgressBar = this.StartCoroutine(TweenProgressBar(progressBar, currentRankPoints, targetRankPoints, PROGRESS_BAR_TWEEN_DURATION_IN_SEC, OnProgressValueUpdate));
        }
        #endregion Progress Bar

        public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
        {
            switch (state)
            {
                case LobbyTutorialState.INTRO_FEEDING_PROGRESS_BAR:
                    return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_INTRO, msgDataForProgressBar, state, null, progressBarTransform, null);
                case LobbyTutorialState.TAP_FEED_BUTTON:
                    return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_CLICK, msgDataForFeedBtn, state, feedBtn, null, null);
            }
            return null;
        }

        #endregion Client Methods

        #region Private Methods

        /// <summary>
        /// Below max rank with a non-zero rank cost, the label shows points and cost, and the main
        /// sprite becomes orange near max or blue otherwise. Past that, the label shows the
        /// localized MAX text and the sprite turns red. Sprites change only while nothing is
        /// queued. The near-max hint needs a non-zero rank cost.
        /// </summary>
        private void UpdateProgressBarText(float rankPoint)
        {
            var maxRankPoints = fishSet.GetRankInfo(fishSet.RarityMaxRank).pointsCost;
            var currRankCost = fishSet.GetRankPointCostInRankByTotalRankPoint(rankPoint);
            var isNearMaxRank = fishSet.IsNearMaxRank(fishSet.GetRankLevelByRankPoint(rankPoint));

            if (currRankCost != 0 && rankPoint < maxRankPoints)
            {
                progressBarText.color = Color.white;
                progressBarText.text = string.Format(PROGRESS_TEXT_FORMAT, fishSet.GetRankPointInRankByTotalRankPoint(rankPoint), currRankCost, IsPendingFeeding ? GREEN : WHITE);
                if (!IsPendingFeeding)
                {
                    progressBar.sprite = (isNearMaxRank ? orange : blue);
                }
            }
            else
            {
                progressBarText.color = IsPendingFeeding ? Color.green : Color.white;
                progressBarText.text = GetLocalization(MAX);
                if (!IsPendingFeeding)
                {
                    progressBar.sprite = red;
                }
            }
            nearMaxText.enabled = isNearMaxRank && currRankCost != 0;

            return;
        }

        /// <summary>
        /// Tracks the pending bar's value so a restarted tween resumes from it.
        /// </summary>
        private void OnPendingValueUpdate(float currPendingPoint)
        {
            pendingCurrentRankPoints = currPendingPoint;
            UpdateProgressBarText(currPendingPoint);
        }

        /// <summary>
        /// One rank-up event is raised for each frame in which the rank changes, so crossing two
        /// ranks within one frame raises a single event.
        /// </summary>
        private void OnProgressValueUpdate(float currPoint)
        {
            currentRankPoints = currPoint;
            UpdateProgressBarText(currPoint);
            int newRank = fishSet.GetRankLevelByRankPoint(currentRankPoints);
            if (newRank != rank)
            {
                rank = newRank;
                BoardcastRankUp();
            }
        }

        private void BoardcastRankUp()
        {
            if (null != OnRankUpEvent)
            {
                OnRankUpEvent();
            }
        }

        /// <summary>
        /// Linear tween driven by Time.deltaTime. The last loop pass has a ratio of at least 1, and
        /// Lerp clamps it, so the callback receives the exact target. Only the main bar, matched by
        /// instance id, gets its sprite recolored: red at or past the max rank cost, orange near
        /// max, blue otherwise. After the loop, the fill and sprite are set to the exact target.
        /// </summary>
        private IEnumerator TweenProgressBar(Image bar, float frm, float to, float time, System.Action<float> valueUpdate = null)
        {
            float timer = 0.0f;
            float value = frm;
            float ratio = 0.0f;
            bool isProgressBar = bar.GetInstanceID() == progressBar.GetInstanceID();
            while (timer < time)
            {
                timer += Time.deltaTime;

                ratio = timer/time;
                value = Mathf.Lerp(frm, to, ratio);
                bar.fillAmount = fishSet.GetRankPointRatio(value);
                if (isProgressBar)
                {
                    bar.sprite = (value >= fishSet.GetRankInfo(fishSet.RarityMaxRank).pointsCost) ? red :
                                    (fishSet.IsNearMaxRank(fishSet.GetRankLevelByRankPoint(value)) ? orange : blue);
                }

                if (valueUpdate != null)
                {
                    valueUpdate(value);
                }
                yield return null;
            }
            bar.fillAmount = fishSet.GetRankPointRatio(to);
            if (isProgressBar)
            {
                bar.sprite = (to >= fishSet.GetRankInfo(fishSet.RarityMaxRank).pointsCost) ? red :
                                (fishSet.IsNearMaxRank(fishSet.GetRankLevelByRankPoint(to)) ? orange : blue);
            }
        }

        /// <summary>
        /// Emits one particle per frame until the count reaches zero, then clears emitTask so the
        /// next queued feed starts a new run.
        /// </summary>
        private IEnumerator Emit()
        {
            while (pendingEmitFoodCount > 0)
            {
                feedFoodParticle.Emit(1);
                --pendingEmitFoodCount;
                yield return null;
            }
            emitTask = null;
        }


        #endregion Private Methods
    }
}
