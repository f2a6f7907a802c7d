/*
 * Shows one fish's evolution progress after a draw. StartProgressBarAnimation runs a repeatable
 * task that moves the bar from beforeAmount to collectedAmount over the given time, and each step
 * goes through UpdateProgressBar. UpdateProgressBar compares the value with totalAmountNeeds and
 * swaps between the partial bar and the full, completed visuals. SkipAnimation jumps straight to
 * the final value and, when the bar is full, plays a scale pop with particles. SetActive hides the
 * view through its canvas group instead of deactivating the object.
 */
using EatMe.Popup;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using Calleza.Enums;
using BranoVex.Util;
using BranoVex.Util.TaskManager;
using SmartLocalization;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GachaEffectedFishView : MonoBehaviour, IGetLobbyTutorialAction
{
    public UnityEngine.UI.Image RarityBG;

    public FishIcon fishIcon;

    public UnityEngine.UI.Image progressBarAmount;

    public TextMeshProUGUI progressBarAmountText;

    public UnityEngine.UI.Image greenBar;

    public UnityEngine.UI.Image msgBG;

    public UnityEngine.UI.Text msgText;

    public UnityEngine.UI.Image evoCompletedBG;

    public UnityEngine.Transform ViewTransform;

    public UnityEngine.ParticleSystem speckle;

    public BubbleMsgViewData bubbleData;

    public CanvasGroup canvasGroup;


    protected float beforeAmount;

    protected float collectedAmount;

    protected float totalAmountNeeds;

    protected float progressBarFillAmount;


    protected BranoVex.Util.TaskManager.RepeatableTask animationTask;

    protected float animationTimer;

    protected float animationTime;

    protected float animationTimeRatio;

    protected float animationValue;

    const string PROGRESS_BAR_FORMAT = "{0:0} / {1:0}";
    const string EVOLUTION_COMPLETE_KEY = "Evolution_Completed";
   
    public bool IsActive { get; private set; }

    public bool HasPopAnimation { get; private set; }

    public bool IsAnimationNeeded { get; private set; }

    public bool IsTutorialFish
    {
        get
        {
            // A fish id of 0 is treated as the tutorial fish.
            return fishIcon.FishId == 0;
        }
    }

    public EatMe.Tutorial.LobbyTutorialState TutorialState
    {
        get
        {
            // Always ERROR, whatever the fish.
            return LobbyTutorialState.ERROR;
        }
    }

    /// <summary>
    /// Any running task is cancelled first so two animations never drive the bar at once. The task
    /// keeps repeating while ProgressBarAnimation returns true.
    /// </summary>
    public void StartProgressBarAnimation(float time)
    {
        if (animationTask != null)
        {
            animationTask.Cancel();
            animationTask = null;
        }
        animationTime = time;
        animationTimer = 0;
        animationTimeRatio = 0;

        animationValue = beforeAmount;
        animationTask = MonoSingleton<UnityTaskManager>.Instance.AddRepetableTask(ProgressBarAnimation, 0L, false);
    }

    public void SkipAnimation()
    {
        if (animationTask != null)
        {
            animationTask.Cancel();
            animationTask = null;
        }

        // A Lerp with t 1 returns collectedAmount, so the bar lands on its end value at once.
        animationValue = Mathf.Lerp(beforeAmount, collectedAmount, 1);
        UpdateProgressBar(animationValue);

        // The pop only plays when the bar is full, and HasPopAnimation stays true until
        // ResetPopAnimation runs.
        if (progressBarFillAmount >= 1f)
        {
            HasPopAnimation = true;
            speckle.gameObject.SetActive(true);

            iTween.ScaleTo(ViewTransform.gameObject, iTween.Hash(
                "scale", Vector3.one * 1.25f,
                "time", 0.25f,
                "easetype", iTween.EaseType.easeOutExpo));
            // This second tween waits 0.25 seconds, for the first one to reach 1.25, then shrinks
            // back to 1 and restores the scale and flag on completion.
            iTween.ScaleTo(ViewTransform.gameObject, iTween.Hash(
                "scale", Vector3.one,
                "time", 0.25f,
                "easetype", iTween.EaseType.easeInBack,
                "delay", 0.25f,
                "oncomplete", (System.Action)ResetPopAnimation));
        }
    }

    #region IGetLobbyTutorialAction

    public LobbyTutorialAction GetLobbyTutorialAction(LobbyTutorialState state)
    {
        return new LobbyTutorialAction(LobbyTutorialActionType.FORCE_INTRO, bubbleData, state, null, ViewTransform);
    }

    #endregion

    protected void ResetPopAnimation()
    {
        ViewTransform.localScale = Vector3.one;
        HasPopAnimation = false;
    }

    /// <summary>
    /// For example, with time 2, beforeAmount 10 and collectedAmount 30, after 1 second the ratio
    /// is 0.5 and the value is 20. Lerp clamps a ratio above 1, so the last frame stops at 30, and
    /// returning false then ends the task.
    /// </summary>
    protected bool ProgressBarAnimation()
    {
        animationTimer += Time.deltaTime;
        animationTimeRatio = animationTimer / animationTime;

        animationValue = Mathf.Lerp(beforeAmount, collectedAmount, animationTimeRatio);
        UpdateProgressBar(animationValue);
        return animationTimer < animationTime;
    }

    protected void UpdateProgressBar(float currentValue)
    {
        // For example, 45 of 60 gives a fill of 0.75 and the text "45 / 60". The full state
        // switches the partial bar off and the green bar on.
        progressBarFillAmount = Mathf.Clamp01(currentValue / totalAmountNeeds);
        progressBarAmountText.text = string.Format(PROGRESS_BAR_FORMAT, Mathf.RoundToInt(currentValue), totalAmountNeeds);
        progressBarAmount.fillAmount = progressBarFillAmount;
        progressBarAmount.gameObject.SetActive(progressBarFillAmount < 1f);
        greenBar.gameObject.SetActive(progressBarFillAmount >= 1f);
        // The message background shows when the bar is full or when the fish started from zero,
        // and its text is always set to the evolution-completed string.
        msgBG.gameObject.SetActive(progressBarFillAmount >= 1f || beforeAmount == 0);
        evoCompletedBG.gameObject.SetActive(progressBarFillAmount >= 1f);
        
        this.msgText.text = LanguageManager.Instance.GetTextValue(EVOLUTION_COMPLETE_KEY);
    }

    protected Sprite GetBackgroundSprite(Rarity rarity)
    {
        return Singleton<ResourcesService>.Instance.GetItemBGSprite(rarity);
    }

    /// <summary>
    /// Alpha, interaction and raycast blocking all follow the flag. Hiding also stops the particles
    /// and unloads the fish icon.
    /// </summary>
    public void SetActive(bool flag)
    {
        canvasGroup.alpha = flag ? 1 : 0;
        canvasGroup.interactable = flag;
        canvasGroup.blocksRaycasts = flag;
        IsActive = flag;
        if (!flag) {
            speckle.gameObject.SetActive(false);
            fishIcon.UnloadFishIcon();
        }
    }
}
