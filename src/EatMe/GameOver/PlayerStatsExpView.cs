/*
 * Animates the experience bar on the game-over stats panel. StartAnimation(stats) clones the stats
 * once for each bar, queues every positive experience gain and, once the object is active, plays
 * the gains one after another. For each gain, a label slides in while the green bar fills, then
 * the label slides out while the blue bar follows. During the blue pass a level-up pauses the
 * animation and raises OnLeveledUp until ResumeAnimation is called. SetPlayerStatsExpData shows a
 * finished, static state and stops any running animation; the queue also calls it at the end with
 * the stats it last received.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EatMe.Scripts.Util;
using BranoVex.Audio;
using BranoVex.Util.TaskManager;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace EatMe.GameOver
{
    public class PlayerStatsExpView : MonoBehaviour
    {
        /// <summary>
        /// Shown by the green pass when it crosses into a new level below the rank maximum, and
        /// hidden again whenever a bar pass starts.
        /// </summary>
        public Image staticGreen;
        public Image greenBar;
        public Image blueBar;
        /// <summary>
        /// Shown together with maxText only while the max state is on, as set by
        /// UpdateProgressBarToMax.
        /// </summary>
        public Image redBar;
        public Text expText;
        public Text maxText;
        public Text msgText;
        public TextMeshProUGUI levelText;

        /// <summary>
        /// blueBar normally uses this sprite, and uses orange when msgText is shown for a
        /// near-maximum player.
        /// </summary>
        public Sprite blue;
        public Sprite orange;
        /// <summary>
        /// Horizontal distance of the gain label's slide: it enters from -expTextTweenX to 0 and
        /// leaves to +expTextTweenX. expTextTweenTimeInSec is also the length of each bar fill.
        /// </summary>
        public float expTextTweenX;
        public float expTextTweenTimeInSec;
        /// <summary>
        /// Raised by the blue pass on each level-up; the animation then waits until ResumeAnimation
        /// is called.
        /// </summary>
        public event Action<int> OnLeveledUp;

        /// <summary>
        /// Gains still to animate, in their array order; only entries with expGain above zero are
        /// queued.
        /// </summary>
        private Queue<PlayerStatsExpData> queueExpData;
        private iTween tween;

        private bool animationStarted;
        private bool animationPaused;

        /// <summary>
        /// Last stats passed to SetPlayerStatsExpData, applied again when the queue finishes.
        /// </summary>
        private PlayerResultStats playerResultStats;

        /// <summary>
        /// Separate copies so each bar lerps its own TotalExp; each copy carries its accumulated
        /// value from one queued gain into the next.
        /// </summary>
        private PlayerResultStats greenStats;
        private PlayerResultStats blueStats;

        /// <summary>
        /// Polling task started by StartAnimation; it is cancelled on destroy so it no longer calls
        /// into this object.
        /// </summary>
        private RepeatableTask repetableTask;

        private const string MAX_EXP_CLAMPED_KEY = "MAX_EXP_CLAMPED";
        private const string NEAR_MAX_KEY = "NEAR_MAX";

        void OnDestroy()
        {
            if (repetableTask != null)
            {
                repetableTask.Cancel();
            }
        }

        void Awake()
        {
            maxText.text = LanguageManager.Instance.GetTextValue("MAX");
            // Starts with the max label, the red bar and the max message text hidden.
            UpdateProgressBarToMax(false);
        }

        public void SetPlayerStatsExpData(PlayerResultStats stats)
        {
            // In-case if animation not finish
            if (animationStarted)
            {
                // Clearing the flag and stopping the coroutines also ends a paused level-up wait.
                // The label tween is removed so it no longer moves expText.
                animationStarted = false;

                this.StopAllCoroutines();

                if (tween != null)
                {
                    DestroyImmediate(tween);
                }

                Debug.Log("==== SetPlayerStatsExpData and force stop animation");
            }

            // Moves the blue bar to the end of its sibling order so it draws above the green one.
            blueBar.transform.SetAsLastSibling();

            expText.gameObject.SetActive(false);

            playerResultStats = stats;

            // The near-max message is only for the local player; when shown, it also turns the
            // blue bar orange.
            msgText.enabled = stats.IsMyPlayer && stats.IsExpNearMax;
            blueBar.sprite = msgText.enabled ? orange : blue;

            UpdateLevel(stats.FishLevel);

            // Both bars take ExpPercentage directly as a 0-to-1 fill, since the divisor passed is
            // 1.
            UpdateProgressBar(blueBar, stats.ExpPercentage, 1f);
            UpdateProgressBar(greenBar, stats.ExpPercentage, 1f);
            UpdateProgressBarToMax(stats.IsMyPlayer && stats.TotalExp >= stats.RankMaxExp);

            UnityEngine.Debug.LogFormat("SetPlayerStatsExpData ExpPercentage: {0}", stats.ExpPercentage);
        }

        public void StartAnimation(PlayerResultStats stats)
        {
            if (stats != null)
            {
                // The clones leave the caller's stats unchanged while TotalExp is lerped for each
                // bar.
                greenStats = stats.Clone();
                blueStats = stats.Clone();

                staticGreen.enabled = false;

                queueExpData = new Queue<PlayerStatsExpData>();

                PlayerStatsExpData[] expDatas = stats.ExpGainDatas;
                float totalExpGain = expDatas != null && expDatas.Length > 0
                    ? expDatas.Sum(data => data.expGain)
                    : 0;

                // Falls back to the static view when there is nothing to gain or TotalExp is
                // negative. For example, gains of 0 and -5 sum to -5 and take the fallback path.
                if (totalExpGain > 0 && stats.TotalExp >= 0)
                {
                    for (int i = 0; i < expDatas.Length; ++i)
                    {
                        PlayerStatsExpData data = expDatas[i];

                        if (data.expGain > 0)
                        {
                            queueExpData.Enqueue(data);
                        }
                    }
                    
                    // Start animation from
                    UpdateLevel(stats.Level);
                    // Both bars start at the pre-gain ratio so the fill grows from there.
                    UpdateProgressBar(blueBar, stats.CurrectExpRatio, 1f);
                    UpdateProgressBar(greenBar, stats.CurrectExpRatio, 1f);

                    // StartCoroutine needs an active GameObject, so the start is deferred to a
                    // repeating task.
                    repetableTask = UnityTaskManager.Instance.AddRepetableTask(WaitForActiveAndStartCoroutine);
                }
                else
                {
                    Debug.LogFormat(
                        "!!!!!! totalExpGain {0} || Level {1}, SetPlayerStatsExpData instead !!!!!!", totalExpGain,
                        stats.Level);

                    SetPlayerStatsExpData(stats);
                }
            }
            else
            {
                Debug.LogWarning("StartAnimation.PlayerResultStats is NULL");
            }
        }

        bool WaitForActiveAndStartCoroutine()
        {
            // Returns false once the coroutine is started, and true while the object is still
            // inactive so that polling continues.
            if (gameObject.activeInHierarchy)
            {
                StartCoroutine(StartAnimation());

                return false;
            }

            return true;
        }

        protected IEnumerator StartAnimation()
        {
            Debug.Log("==== StartAnimation ====");

            animationStarted = true;

            expText.gameObject.SetActive(queueExpData.Count > 0);

            while (queueExpData.Count > 0)
            {
                // A 0.5 s gap precedes each gain, including the first.
                yield return new WaitForSeconds(0.5f);
                yield return StartCoroutine(StartAnimation(queueExpData.Dequeue()));
            }

            animationStarted = false;

            // Ends on the static view using the stats last given to SetPlayerStatsExpData, not the
            // clones.
            SetPlayerStatsExpData(playerResultStats);

            Debug.Log("==== Animation Finished ====");
        }

        protected IEnumerator StartAnimation(PlayerStatsExpData data)
        {
            expText.text = data.expGainDesc;
            // Places the label at the left start of its slide and keeps its y.
            expText.rectTransform.anchoredPosition = new Vector2(-expTextTweenX, expText.rectTransform.anchoredPosition.y);

            expText.CrossFadeAlpha(1f, expTextTweenTimeInSec, true);
            tween = iTween.MoveTo(expText.gameObject, iTween.Hash(
                                                          "x", 0,
                                                          "islocal", true,
                                                          "time", expTextTweenTimeInSec
                                                      )
            );

            // The green fill runs alongside the label slide-in. The blue pass starts only after
            // the 1 s hold, once the slide-out tween has begun.
            yield return StartCoroutine(TweenProgressBar(greenBar, data, expTextTweenTimeInSec, true));

            yield return new WaitForSeconds(1f);

            expText.CrossFadeAlpha(0f, expTextTweenTimeInSec, true);
            tween = iTween.MoveTo(expText.gameObject, iTween.Hash(
                                                          "x", expTextTweenX,
                                                          "islocal", true,
                                                          "time", expTextTweenTimeInSec,
                                                          "easetype", iTween.EaseType.easeInExpo
                                                      )
            );
            
            yield return StartCoroutine(TweenProgressBar(blueBar, data, expTextTweenTimeInSec, false));
        }

        /// <summary>
        /// Repeats the level-up start sound every 0.1 s until TweenProgressBar stops it.
        /// </summary>
        private IEnumerator PlayLevelupBeginSound()
        {
            while (true)
            {
                AudioService.Instance.PlaySound(Sound.Levelup_Begin);
                yield return new WaitForSeconds(0.1f);
            }
        }

        protected IEnumerator TweenProgressBar(Image bar, PlayerStatsExpData data, float time, bool isGreenBar)
        {
            float timer = 0;
            float timeRatio = 0;
            // Each bar reads and writes its own clone, so the green pass does not advance the blue
            // bar's experience.
            PlayerResultStats stats = isGreenBar ? greenStats : blueStats;
            int level = stats.Level;

            float startExp = stats.TotalExp;
            float targetExp = startExp + data.expGain;

            staticGreen.enabled = false;

            Coroutine playBeginSound = null;

            if (!isGreenBar)
            {
                playBeginSound = StartCoroutine(PlayLevelupBeginSound());
            }

            while (timer < time)
            {
                timer += Time.deltaTime;
                timeRatio = timer / time;
                // Mathf.Lerp clamps the ratio to 1, so the last frame lands exactly on targetExp.
                // With time 0.5 and frames of 0.2 s, the ratios are 0.4, 0.8 and 1.2, and the last
                // one gives targetExp.
                stats.TotalExp = Mathf.Lerp(startExp, targetExp, timeRatio);

                if (!isGreenBar)
                {
                    msgText.enabled = stats.IsMyPlayer && stats.IsExpNearMax;
                    bar.sprite = msgText.enabled ? orange : blue;

                    UpdateProgressBarToMax(stats.IsMyPlayer && stats.TotalExp >= stats.RankMaxExp);
                }

                // At or above the rank maximum the bar shows an empty fill; on the blue pass the
                // red bar and MAX label are shown instead.
                UpdateProgressBar(bar, stats.TotalExp >= stats.RankMaxExp ? 0 : stats.CurrectExpRatio, 1f);

                // A change in stats.Level after the TotalExp update counts as a level-up, except
                // once the rank maximum is reached.
                if (stats.Level != level && stats.TotalExp < stats.RankMaxExp)
                {
                    // Only the green pass shows staticGreen, and the bar that crossed the level is
                    // drawn on top of its siblings.
                    staticGreen.enabled = isGreenBar;
                    bar.transform.SetAsLastSibling();
                    level = stats.Level;

                    if (!isGreenBar)
                    {
                        UpdateLevel(stats.Level);

                        animationPaused = true;

                        if (OnLeveledUp != null)
                        {
                            OnLeveledUp(stats.Level);
                        }

                        // Waits frame by frame until ResumeAnimation clears the flag. The timer
                        // does not advance meanwhile, so the fill continues from where it stopped.
                        while (animationPaused)
                        {
                            yield return null;
                        }
                    }
                }

                yield return null;
            }

            // Stops the repeating start sound and plays the end sound once the blue pass is over.
            if (!isGreenBar)
            {
                if (playBeginSound != null)
                {
                    StopCoroutine(playBeginSound);
                }
                AudioService.Instance.PlaySound(Sound.Levelup_End);
            }
        }

        protected void UpdateLevel(int level)
        {
            // Levels below 1 are shown as 1.
            level = Mathf.Max(level, 1);
            levelText.text = level.ToString();
        }

        protected void UpdateProgressBar(Image bar, float exp, float nextExp)
        {
            float ratio = exp/nextExp;
            bar.fillAmount = ratio;
        }

        protected void UpdateProgressBarToMax(bool flag)
        {
            // A true flag selects the clamped-at-max message and shows the MAX label and red bar.
            // Otherwise the near-max message text is set and both are hidden.
            msgText.text = LanguageManager.Instance.GetTextValue(flag ? MAX_EXP_CLAMPED_KEY : NEAR_MAX_KEY);
            maxText.enabled = flag;
            redBar.enabled = flag;
        }

        public void ResumeAnimation()
        {
            // Lets a blue pass that is paused on a level-up continue.
            animationPaused = false;
        }
    }
}
