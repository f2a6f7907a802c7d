/*
 * Shows the stats panel for the selected result card and runs its slide-in, experience and
 * new-record animations. SetData fills the labels for whichever card is selected, forwards the
 * stats to expView and stops any running new-record banner. StartExpAnimation and
 * StartNewRecordAnimation only prepare state. PlaySlideInAnimation moves the panel in, and when
 * that tween completes, OnSlideAnimationComplete starts the experience animation and releases the
 * waiting new-record task. Level-ups in the experience bar are exposed through
 * OnLeveledUpAnimationEvent and continued with ResumeExpAnimation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EatMe.Scripts;
using EatMe.Scripts.Util;
using Facebook.Unity;
using BranoVex.Audio;
using BranoVex.Util.TaskManager;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using EatMe;
using EatMe.Character;
using EatMe.Social;
using BranoVex.Util;
using Debug = BranoVex.Util.Debug;

public class PlayerStatsRewardView : MonoBehaviour
{
    public event Action<PlayerResultStats> OnStatsRewardViewUpdated;
    /// <summary>
    /// Subscriptions go straight to expView; a handler needs to call ResumeExpAnimation for the
    /// paused bar to continue.
    /// </summary>
    public event Action<int> OnLeveledUpAnimationEvent
    {
        add { expView.OnLeveledUp += value; }
        remove { expView.OnLeveledUp -= value; }
    }

    public event Action OnRequestCliamEvent;
    public event Action OnRequestUnlockNowEvent;
    public event Action OnRequestDiscardEvent;

    public GameObject backBox;
    public TextMeshProUGUI Kills;
    public TextMeshProUGUI Size;
    public TextMeshProUGUI Deaths;
    public TextMeshProUGUI KillStreak;
    public TextMeshProUGUI Trophies;
    public EatMe.GameOver.PlayerStatsExpView expView;
    public Animator newRecord;

    public Text KillsText;
    public Text SizeText;
    public Text DeathText;
    public Text KillStreakText;
    public Text TrophiesText;
    public Text NewRecordText;
    public Text RankUpText;
    public GameObject UpArrow;
    public GameObject DownArrow;
    public TextMeshProUGUI RankUpCount;

    private string bestString;
    private Coroutine newRecordCoroutine;
    private bool HasRewardToBeClaim;

    /// <summary>
    /// Anchored y positions of the banners to show, in play order.
    /// </summary>
    private float[] newRecordY;
    private string trophyString;
    private string tournyTrophyString;

    private PlayerResultStats stats;
    private bool hasNewRecord;
    /// <summary>
    /// Set when the slide-in finishes; the new-record task waits for it.
    /// </summary>
    private bool startRecordAnim;
    private bool isRankDown;

    void Awake()
    {
        Localization();
    }

    void Localization()
    {
        bestString = LanguageManager.Instance.GetTextValue("PlayerStats_best");
        KillsText.text = LanguageManager.Instance.GetTextValue("PlayerStats_kill");
        SizeText.text = LanguageManager.Instance.GetTextValue("PlayerStats_size");
        DeathText.text = LanguageManager.Instance.GetTextValue("PlayerStats_death");
        KillStreakText.text = LanguageManager.Instance.GetTextValue("PlayerStats_killStreak");
        trophyString = LanguageManager.Instance.GetTextValue("PlayerStats_trophies");
        tournyTrophyString = LanguageManager.Instance.GetTextValue("PlayerStats_tournyTrophies");
        NewRecordText.text = LanguageManager.Instance.GetTextValue("PlayerStats_newReccord");
    }

    public void SetData(PlayerResultStats stats)
    {
        if (stats != null)
        {
            Kills.text = stats.KillCount.ToString();
            Size.text = stats.Size.ToString();
            Deaths.text = stats.DeathCount.ToString();
            KillStreak.text = stats.KillStreakCount.ToString();
            // For example, a total of 120 and a gain of -4 show "120 (-4)".
            Trophies.text = stats.TotalTrophies + " " + GetTrophiesString(stats.TrophiesGained);
            TrophiesText.text = stats.CurrentGameType == Calleza.Enums.GameType.TOURNAMENT
                ? LanguageManager.Instance.GetTextValue("PlayerStats_tournyTrophies")
                : LanguageManager.Instance.GetTextValue("PlayerStats_trophies");

            expView.SetPlayerStatsExpData(stats);
            // A new selection cancels the banner left from the previous one.
            if (newRecordCoroutine != null)
            {
                StopCoroutine(newRecordCoroutine);
                newRecordCoroutine = null;
                newRecord.gameObject.SetActive(false);
            }

            if (OnStatsRewardViewUpdated != null)
            {
                OnStatsRewardViewUpdated(stats);
            }
        }
    }

    /// <summary>
    /// Only stores the stats; expView.StartAnimation runs later from OnSlideAnimationComplete.
    /// </summary>
    public void StartExpAnimation(PlayerResultStats stats)
    {
        this.stats = stats;
    }

    public void StartNewRecordAnimation(PlayerResultStats stats)
    {
        List<float> newRecordYList = new List<float>();
        startRecordAnim = false;

        // Each record adds a banner row at a fixed y: kills at 0, size at -40, kill streak at -120
        // and rank change at -160, played in that order.
        if (stats.IsBestKills)
        {
            newRecordYList.Add(0);
        }

        if (stats.IsBestSize)
        {
            newRecordYList.Add(-40);
        }

        if (stats.IsBestKillStreak)
        {
            newRecordYList.Add(-120);
        }

        if (stats.HasRankUpInfo)
        {
            newRecordYList.Add(-160);

            // The count shows the size of the change. For example, a RankDiff of -2 shows 2 with
            // the rank-down text and the down arrow.
            RankUpCount.text = Mathf.Abs(stats.RankDiff).ToString();
            isRankDown = (stats.RankDiff < 0);
            RankUpText.text = isRankDown
                ? LanguageManager.Instance.GetTextValue("PlayerStats_rankDown")
                : LanguageManager.Instance.GetTextValue("PlayerStats_rankUp");

            UpArrow.SetActive(!isRankDown);
            DownArrow.SetActive(isRankDown);
        }

        bool hasNewRecord = newRecordYList.Count > 0;

        if (hasNewRecord)
        {
            newRecordY = newRecordYList.ToArray();

            // The banners wait until the slide-in has finished.
            UnityTaskManager.Instance.AddRepetableTask(WaitForActiveAndStartCoroutine);
        }
    }

    bool WaitForActiveAndStartCoroutine()
    {
        // Polls until OnSlideAnimationComplete sets startRecordAnim, then starts the banners and
        // returns false.
        if (startRecordAnim)
        {
            newRecordCoroutine = StartCoroutine(StartNewRecordAnimation(newRecordY));

            return false;
        }

        return true;
    }

    IEnumerator StartNewRecordAnimation(float[] yArr)
    {
        RectTransform rectTransform = newRecord.transform as RectTransform;
        Vector2 pos = rectTransform.anchoredPosition;

        foreach (float y in yArr)
        {
            newRecord.gameObject.SetActive(true);
            // A y of -160 marks the rank row, which shows RankUpText in place of NewRecordText.
            bool isRankUpAnimation = y == -160;
            NewRecordText.gameObject.SetActive(!isRankUpAnimation);
            RankUpText.gameObject.SetActive(isRankUpAnimation);
            
            pos.x = rectTransform.anchoredPosition.x;
            pos.y = y;
            rectTransform.anchoredPosition = pos;

            newRecord.Play("NewRecord");
            AudioService.Instance.PlaySound(Sound.NewRecord);
            // Waits for the length of the banner clip before hiding the banner and moving to the
            // next row.
            yield return new WaitForSeconds(newRecord.GetCurrentAnimatorStateInfo(0).length);
            newRecord.gameObject.SetActive(false);
        }
    }

    private string GetTrophiesString(int trophiesGain)
    {
        return trophiesGain >= 0
            ? string.Format("(+{0})", trophiesGain)
            : string.Format("({0})", trophiesGain);
    }

    /// <summary>
    /// Called by the slide-in tween on completion; starts the experience bar with the stats stored
    /// by StartExpAnimation.
    /// </summary>
    void OnSlideAnimationComplete()
    {
        if (newRecord != null)
        {
            newRecord.gameObject.SetActive(hasNewRecord);
        }
        else
        {
            Debug.LogWarning("newRecord is null");
        }

        if (expView != null)
        {
            expView.StartAnimation(stats);
        }
        else
        {
            Debug.LogWarning("expView is null");
        }

        startRecordAnim = true;
    }

    public void PlaySlideInAnimation()
    {
        // Slides from the offscreen x set by SetInitPosition to 0 over 1 s, then calls
        // OnSlideAnimationComplete.
        iTween.MoveTo(backBox, iTween.Hash(
            "islocal", true,
            "x", 0f,
            "easetype", iTween.EaseType.easeInBounce,
            "time", 1f,
            "oncomplete", new Action(OnSlideAnimationComplete)
            )
        );
    }

    public void SetInitPosition()
    {
        // Puts the panel at x -700, the start of the slide-in.
        backBox.transform.localPosition
            = new Vector3(-700f, backBox.transform.localPosition.y, 0);
    }

    public void SetActive(bool flag)
    {
        // Hiding applies the stored stats again, which stops a running banner and ends on the
        // static experience view; showing does nothing.
        if (!flag)
        {
            SetData(stats);
        }
    }

    public void ResumeExpAnimation()
    {
        expView.ResumeAnimation();
    }
}
