/*
 * Base behaviour for one on-screen announcement. Showing it switches a CanvasGroup on and pops the
 * object up from zero scale with an iTween. A timed coroutine then fades the underline, raises
 * OnShowAnnouncmentComplete, plays the subclass back animation, fades the whole group and hides it
 * again. Subclasses supply the type and may override the activation, alpha and back-animation
 * hooks. isShowing is the flag the queueing service polls to know when the next announcement can
 * start, and tracked tweens let ForceStopAnnouncment tear everything down mid-animation.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;
using EatMe.Scripts.Util;
using System.Collections.Generic;
using System.Linq;

public abstract class AnnouncmentController : MonoBehaviour {
    public Image Underline;
    public Animator light;
    public abstract AnnouncmentType announcementType { get; }
    /// <summary>
    /// Added in Awake; its alpha drives the whole-object fade, and its raycast and interactable
    /// flags keep a hidden announcement from taking input.
    /// </summary>
    protected CanvasGroup canvasGroup;
    protected Color white;
    /// <summary>
    /// White with zero alpha, the start point when lerping the underline colour, so a ratio of 0
    /// gives an invisible underline and 1 gives full white.
    /// </summary>
    protected Color hidedWhite;
    public bool isShowing { get; private set; }
    public event Action OnShowAnnouncmentComplete;

    public virtual void ShowAnnouncment() {
        SetActive(true);
    }
    public virtual void SetAnnouncmentValue(object value) {
    }

    /// <summary>
    /// Tweens started through AddTween, destroyed by ForceStopAnnouncment so none keeps moving the
    /// object after a stop.
    /// </summary>
    protected List<iTween> tweens = new List<iTween>();

    /// <summary>
    /// Seconds the announcement holds fully visible before its fade-out begins; 1 unless a subclass
    /// overrides it.
    /// </summary>
    protected virtual float duration {
        get {
            return 1;
        }
    }

    public virtual void ForceStopAnnouncment() {
        foreach(iTween tween in tweens) {
            if(tween != null) {
                DestroyImmediate(tween);
            }
        }
        tweens.Clear();
        this.StopAllCoroutines();
        SetActive(false);
    }

    protected virtual void Awake() {
        canvasGroup = gameObject.AddComponent<CanvasGroup>();
        white = Color.white;
        hidedWhite = Color.white;
        hidedWhite.a = 0;
        iTween.Init(this.gameObject);
    }

    protected virtual void OnActive() {
        light.enabled = true;
        light.Play("start", 0, 0);
        OnObjectAlphaUpdate(1);
        OnUnderlineAlphaUpdate(1);
        // OnDisactive leaves the scale at zero, so this pops the object to full size over 0.25 s
        // with an overshoot ease.
        AddTween(iTween.ScaleTo(gameObject, iTween.Hash("scale", Vector3.one, "time", .25f, "easetype", iTween.EaseType.easeOutBack)));
        StartCoroutine(StartAnimation());
    }

    protected virtual void OnDisactive() {
        light.enabled = false;
        OnUnderlineAlphaUpdate(0);
        OnObjectAlphaUpdate(0);
        transform.localScale = Vector3.zero;
    }

    protected virtual void OnUnderlineAlphaUpdate(float alpha) {
        Underline.color = Color.Lerp(hidedWhite, white, alpha);
    }

    protected virtual void OnObjectAlphaUpdate(float alpha) {
        canvasGroup.alpha = alpha;
    }

    /// <summary>
    /// Timeline with the default duration: a 1 s hold, then the underline fades over 0.5 s without
    /// being waited on. The event fires 0.25 s later and the back animation starts a frame after.
    /// After another 0.25 s the object fades over 0.5 s and is hidden, about 2 s in all.
    /// </summary>
    protected IEnumerator StartAnimation() {
        yield return new WaitForSeconds(duration);
        StartCoroutine(ProgressRatioInTime(OnUnderlineAlphaUpdate, .5f, true));
        yield return new WaitForSeconds(.25f);
        if(OnShowAnnouncmentComplete != null) {
            OnShowAnnouncmentComplete();
        }
        yield return null;
        OnStartBackAnimation();
        yield return new WaitForSeconds(.25f);
        yield return StartCoroutine(ProgressRatioInTime(OnObjectAlphaUpdate, .5f, true));
        SetActive(false);
    }

    protected virtual void OnStartBackAnimation() {
    }

    protected IEnumerator ProgressRatioInTime(Action<float> callback, float time,
                                              bool reverse) {
        float timer = 0;
        // timer can pass time on the last frame, so the ratio can overshoot; e.g. time 0.5 with
        // 0.2 s frames gives 0.4, 0.8, 1.2, or 0.6, 0.2, -0.2 reversed. A time of 0 or less never
        // calls back.
        while(timer < time) {
            timer += Time.deltaTime;
            callback(reverse? 1 - (timer / time) : timer / time);
            yield return null;
        }
    }

    protected virtual void AddTween(iTween tween) {
        if(tween != null && !tweens.Contains(tween)) {
            tweens.Add(tween);
        }
    }

    protected virtual void CreateAnnouncment(object value = null) {
        Announcment newAnnouncment;
        newAnnouncment.announcmentController = this;
        newAnnouncment.announcmentType = announcementType;
        newAnnouncment.announcmentValue = value;
        MonoSingleton<AnnouncmentService>.Instance.CreateAnnouncment(newAnnouncment);
    }

    public virtual void SetActive(bool flag) {
        // Set first because SortAndExecute waits on this flag; SetActive(false) at the end of
        // StartAnimation or in a force stop is what lets the queue move on.
        isShowing = flag;
        canvasGroup.alpha = (flag)? 1 : 0;
        canvasGroup.blocksRaycasts = flag;
        canvasGroup.interactable = flag;

        if(flag) {
            OnActive();
        } else {
            OnDisactive();
        }
    }
}
