/*
 * Shows a localized prompt to connect Facebook for a bonus, and hides itself if Facebook is
 * already logged in. Awake wires the two buttons before base setup runs. Show fills in the texts
 * and stores the current UTC time in ticks under "LAST_FB_ADS_DATE". The login button starts a
 * Facebook connect and then hides the popup. Cancel closes it through the popup manager.
 */
using EatMe.Config;
using EatMe.Popup;
using EatMe.Scripts.Util;
using BranoVex.Auth;
using BranoVex.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

public class ControllerPopupLoginFBAds : PopupController<ControllerPopupLoginFBAds> 
{
    // Reference
    public Button ButtonLoginFacebook;
    public Button ButtonCancel;
    public Text TextTitle;
    public Text TextMessage;
    public Text TextLoginFacebook;

    protected override void Awake()
    {
        ButtonLoginFacebook.onClick.AddListener(OnRequestLoginFacebook);
        ButtonCancel.onClick.AddListener(Close);

        base.Awake();

        // Checked after base.Awake so that Hide acts on a popup whose base state is already set
        // up.
        if (Facebook.Unity.FB.IsLoggedIn)
        {
            this.Hide();
        }
    }

    protected void Localization()
    {
        // The localized title is a format string, and the configured bonus amount fills its {0}
        // slot.
        TextTitle.text = string.Format(SmartLocalization.LanguageManager.Instance.GetTextValue("PopupFBAdsTitle"), MonoSingleton<ConfigService>.Instance.GetConfigInt(ConfigNames.FB_CONNECT_BONUS));
        TextMessage.text = SmartLocalization.LanguageManager.Instance.GetTextValue("PopupFBAdsMessage");
        
        TextLoginFacebook.text = SmartLocalization.LanguageManager.Instance.GetTextValue("PopupFBAdsLogin");
    }

    public override void Show()
    {
        Localization();
        // This is written on every Show, so the stored value is always the most recent display
        // time.
        PlayerPrefs.SetString("LAST_FB_ADS_DATE", DateTime.UtcNow.Ticks.ToString());

        base.Show();
    }

    private void OnRequestLoginFacebook()
    {        
        MonoSingleton<LoginService>.Instance.ConnectToFacebook(false);
        this.Hide();
    }

    private void Close()
    {
        MonoSingleton<PopupManager>.Instance.Close<ControllerPopupLoginFBAds>();
    }
}
