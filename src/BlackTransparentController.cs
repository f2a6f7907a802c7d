/*
 * Overlay announcement with its activation and alpha hooks emptied, so SetActive only toggles the
 * CanvasGroup. ShowAnnouncment runs a 0.25 s rise and a 0.5 s fall of ratios passed to
 * OnObjectAlphaUpdate, which does nothing here. It never sets isShowing, so the queue does not
 * wait on it.
 */
using UnityEngine;
using System.Collections;

public class BlackTransparentController : AnnouncmentController {
    public override AnnouncmentType announcementType { get { return AnnouncmentType.BLACK_TRANSPARENT; } }

    protected override void Awake() {
        base.Awake();
        SetActive(false);
    }

    protected override void OnActive() {
    }

    protected override void OnDisactive() {
    }

    protected override void OnObjectAlphaUpdate(float alpha) {
    }

    public override void ForceStopAnnouncment() {
        this.StopAllCoroutines();
    }

    public override void ShowAnnouncment() {
        StartCoroutine(StartBlackTransparent());
    }

    protected IEnumerator StartBlackTransparent() {
        OnObjectAlphaUpdate(0);
        yield return StartCoroutine(ProgressRatioInTime(OnObjectAlphaUpdate, .25f, false));
        yield return StartCoroutine(ProgressRatioInTime(OnObjectAlphaUpdate, .5f, true));
        OnObjectAlphaUpdate(0);
    }
}
