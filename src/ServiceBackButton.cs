/*
 * Turns the Escape key, which Unity also reports for the Android back button, into one action per
 * press. While loading, it asks to confirm an exit. When a popup may be hidden, it runs that
 * popup's back action. Otherwise it broadcasts to OnAndroidBackButtonClickedEvent subscribers.
 * Lobby tutorial tooltips are hidden first in every case.
 */
using System;
using UnityEngine;
using EatMe.Popup;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using BranoVex.Util;
using SmartLocalization;
using Debug = BranoVex.Util.Debug;

public class ServiceBackButton : MonoSingleton<ServiceBackButton>
{
    /// <summary>
    /// Raised only when nothing is loading and no hideable popup is showing, so subscribers handle
    /// back presses for the screen underneath.
    /// </summary>
    public event Action OnAndroidBackButtonClickedEvent;

    protected override void Awake()
    {
        base.Awake();
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnBackButtonClicked();
        }
    }

    /// <summary>
    /// Loading takes priority over popups. A showing popup that may not be hidden falls through to
    /// the broadcast.
    /// </summary>
    void OnBackButtonClicked()
    {
        LobbyTutorialActionController.HideAllTooltips();

        if (Singleton<LoadingController>.Instance.isLoading)
        {
            OnRequestExit();
        }
        else if (PopupManager.Instance.HasAnyPopupShowing && PopupManager.Instance.IsAllowToHideActivePopup())
        {
            PopupManager.Instance.ExecuteActivePopupAndroidBackButton();
        }
        else
        {
            BoardcastAndroidBackButtonEvent();
        }
    }

    void BoardcastAndroidBackButtonEvent()
    {
        if (OnAndroidBackButtonClickedEvent != null)
        {
            OnAndroidBackButtonClickedEvent();
        }
    }

    /// <summary>
    /// Public, so other code can open the same localized quit confirmation; confirming quits the
    /// application, and cancelling only logs.
    /// </summary>
    public void OnRequestExit()
    {
        Debug.Log("OnRequestExit");
        var title = LanguageManager.Instance.GetTextValue("GenericPopup_ExitGameTitle");
        var message = LanguageManager.Instance.GetTextValue("GenericPopup_ExitGameMessage");
        var okButtonLabel = LanguageManager.Instance.GetTextValue("Button_Quit");
        var cancelButtonLabel = LanguageManager.Instance.GetTextValue("Default_Cancel");

        PopupController<GenericPopupController>.Instance.ShowQuestion(title, message, okButtonLabel, cancelButtonLabel, OnConfirmExit, OnExitCancel);
    }

    void OnConfirmExit()
    {
        Debug.Log("Player exit.");
        // Application.Quit has no effect in the editor.
        Application.Quit();
    }

    void OnExitCancel()
    {
        Debug.Log("Player stay.");
    }
}
