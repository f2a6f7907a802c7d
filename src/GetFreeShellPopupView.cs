/*
 * The view for the free-shell popup. It sets its localized labels once in Awake and turns its
 * three button clicks into events. SetVideoAvailable switches the video button on or off and swaps
 * its label between two strings cached in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using EatMe.UI;
using BranoVex.Util;
using SmartLocalization;

public class GetFreeShellPopupView : MonoBehaviour, IView
{
    public Text GetFreeCoinTitle;
    public Text VideoText;
    public Text TapjoyText;
    public Button VideoButton;
    public Button TapjoyButton;
    public Button CloseButton;

    public event Action OnVideoClicked;
    public event Action OnTapjoyClicked;
    public event Action OnCloseClicked;

    /// <summary>
    /// These are cached in Awake, so SetVideoAvailable must not run before Awake.
    /// </summary>
    string videoString;
    string noVideoString;

    void Awake()
    {
        GetFreeCoinTitle.text = LanguageManager.Instance.GetTextValue("ShopTitle_GetFreeCoin");
        videoString = LanguageManager.Instance.GetTextValue("ShopButton_Video");
        noVideoString = LanguageManager.Instance.GetTextValue("Continue_NoVideoAvailable");
        TapjoyText.text = LanguageManager.Instance.GetTextValue("ShopButton_Tapjoy");
        // With no subscriber, a click does nothing.
        VideoButton.onClick.AddListener(() => { if (OnVideoClicked != null) OnVideoClicked(); });
        TapjoyButton.onClick.AddListener(() => { if (OnTapjoyClicked != null) OnTapjoyClicked(); });
        CloseButton.onClick.AddListener(() => { if (OnCloseClicked != null) OnCloseClicked(); });
    }

    public void SetVideoAvailable(bool videoAvailable)
    {
        // A disabled button also stops OnVideoClicked from firing.
        VideoButton.interactable = videoAvailable;
        VideoText.text = videoAvailable ? videoString : noVideoString;
    }
}
