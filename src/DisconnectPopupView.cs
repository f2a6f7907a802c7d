/*
 * Pulses the no-Wi-Fi icon's alpha each frame between 0.4 and 1.0, with a period of π/3, about
 * 1.05 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using BranoVex.Util;

public class DisconnectPopupView : MonoBehaviour, IView
{
    public Image NoWifiIcon;
    public CanvasGroup NoWifiIconGroup;

    // Update is called once per frame
    void Update()
    {
        NoWifiIconGroup.alpha = Mathf.Lerp(0.4f, 1.0f, Mathf.Abs(Mathf.Sin(Time.time * 3)));
    }
}
