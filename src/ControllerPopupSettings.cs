/*
 * Drives the settings popup. Awake wires SettingsView events and login callbacks once, and each
 * ShowSettings refills the view from stored player preferences and the Facebook state. Toggle and
 * slider changes from the view are written straight to ConfigService player preferences, and
 * volume also goes to AudioService at once, while the volume analytics events wait for
 * OnCloseSettings. Button handlers hand off to the login, purchase-restore, rate-us, support email
 * and share services. The musicChanged and soundFxChanged flags carry state from the volume
 * handlers to closing.
 */
using EatMe.Analytics;
using EatMe.Config;
using EatMe.Movement;
using EatMe.Scripts.GameData;
using EatMe.Scripts.Util;
using EatMe.UI.Game;
using EatMe.Util;
using Facebook.Unity;
using Calleza.Enums;
using BranoVex.Audio;
using BranoVex.InAppPurchase;
using BranoVex.Util.Extension;
using BranoVex.Util;
using System.Text;
using UnityEngine;
using BranoVex.Auth;
using EatMe.Setting;
using BranoVex.Share;
using BranoVex.RateUs;
using BranoVex.Util.TaskManager;
using EatMe.UI.Generic;

/// <summary>
/// View, Show and Hide are inherited from PopupViewController, which takes this type and its
/// SettingsView as type arguments.
/// </summary>
public class ControllerPopupSettings : PopupViewController<ControllerPopupSettings, SettingsView>, IPopupController
{
    /// <summary>
    /// Labels put in front of each value in the diagnostic block of the support email that
    /// EmailSupport builds.
    /// </summary>
    private const string DEVICE_NAME = "Device Name:";
    private const string DEVICE_ID = "Device Id:";
    private const string PLAYER_ID = "Player Id:";
    private const string DEVICE_MODEL = "Device Model:";
    private const string SUBJECT = "Calleza Eat Me! Support";
    private const string TEXT = "";
    /// <summary>
    /// Markers that enclose the device and player details in the email body.
    /// </summary>
    private const string START_DO_NOT_MODIFY = "==== DO NOT MODIFY BELOW =======";
    private const string END_DO_NOT_MODIFY = "================================";
    /// <summary>
    /// Message passed along with the screenshot PNG to Share.ShareImage in StartShareImage.
    /// </summary>
    private const string SHARE_MESSAGE = "Come to eat me! https://share.example/eatme";

    /// <summary>
    /// Set by the volume handlers and cleared in OnCloseSettings, so each close sends at most one
    /// analytics event per slider, however many drag updates arrived.
    /// </summary>
    private bool musicChanged;
    private bool soundFxChanged;

    GenericPopupTextKeys FB_LOGOUT_KEY = new GenericPopupTextKeys("GenericPopup_FBLoggedOutTitle", "GenericPopup_FBLoggedOutMessage", "Button_Ok", "Default_Cancel", new object[0]);

    private string DeviceName
    {
        get { return SystemInfo.deviceName; }
    }

    private string DeviceModel
    {
        get { return SystemInfo.deviceModel; }
    }

    private string DeviceId
    {
        // Read from the auth server each time the property is used; it is not cached.
        get { return BranoVex.Network.Server.INSTANCE.AuthServer.GetDeviceId(); }
    }

    private bool IsAdsEnabled
    {
        // True unless the configured ad interval is exactly -1.
        get { return MonoSingleton<ConfigService>.Instance.GetConfigFloat(ConfigNames.SHOW_AD_EVENT_INTERVAL_SECONDS) != -1; }
    }

    /// <summary>
    /// Subscriptions are made once here, before any ShowSettings. The auth-success handler pushes a
    /// logged-in Facebook state to the view only when LoginService reports a Facebook login;
    /// otherwise it leaves the view as it is.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        MonoSingleton<LoginService>.Instance.OnConnectedToSocialNetwork += OnConnectedToSocialNetwork;
        this.View.SetEveryplaySupported(Singleton<EveryplayService>.Instance.IsSupported);
        this.View.OnToggleChangedEvent += OnToggleChanged;
        this.View.OnMusicVolumeChangedEvent += OnMusicVolumeUpdate;
        this.View.OnSoundVolumeChangedEvent += OnSoundFXVolumeUpdate;
        BranoVex.Network.Server.INSTANCE.AuthServer.OnAuthSuccess += () =>
        {
            if (MonoSingleton<LoginService>.Instance.IsLoggedInToFacebook)
            {
                this.OnFacebookConnected(true);
            }
        };
    }

    /// <summary>
    /// Show comes first, then the view is refilled from stored preferences every time, so values
    /// changed elsewhere since the last opening appear. The server switcher is shown only when
    /// ChangeServerService.IsEnabled.
    /// </summary>
    public void ShowSettings()
    {
        base.Show();
        this.UpdatePlayerProfileData();
        this.UpdateVolumeAndControls();
        this.OnFacebookConnected(MonoSingleton<LoginService>.Instance.ConnectedToFacebook);
        SwitchRestorepurchase();
        if (ChangeServerService.IsEnabled)
        {
            Singleton<ChangeServerService>.Instance.Show(true);
        }
    }

    /// <summary>
    /// Every way out ends here: the close button, the back button and share. It also hides the
    /// server switcher when that is enabled; only OnCloseSettings sends the volume analytics first.
    /// </summary>
    public void HideSettings()
    {
        base.Hide();
        if (ChangeServerService.IsEnabled)
        {
            Singleton<ChangeServerService>.Instance.Show(false);
        }
    }

    /// <summary>
    /// Saves the face cam choice and applies it to EveryplayService at once. The other boolean
    /// setters without a tap sound only save the preference.
    /// </summary>
    protected void SetEveryplayFaceCam(bool enable)
    {
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.EVERYPLAY_FACE_CAM_ENABLE, enable);
        Singleton<EveryplayService>.Instance.FaceCamEnable(enable);
    }

    protected void SetRedGlow(bool enable)
    {
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.RED_GLOW, enable);
    }

    protected void SetMovementArrow(bool enable)
    {
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.MOVEMENT_ARROW, enable);
    }

    protected void SetFishSizeDigit(bool enable)
    {
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.FISH_SIZE_DIGIT, enable);
    }

    /// <summary>
    /// Saves the movement type and plays a tap sound; reached from OnToggleChanged.
    /// </summary>
    protected void SetMovementControls(MovementType control)
    {
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.DEFAULT_CONTROLS, control);
        MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.ButtonTap, false);
    }

    protected void SetAlwaysMove(bool isOn)
    {
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.DEFAULT_ALWAYS_MOVE, isOn);
        MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.ButtonTap, false);
    }

    protected void SetVibration(bool isOn)
    {
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.DEFAULT_VIBRATION, isOn);
        MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.ButtonTap, false);
    }

    private void UpdatePlayerProfileData()
    {
        this.View.SetPlayerId(GameDataContainer.PlayerData.PlayerId);
    }

    protected void SetControlUI(ButtonPositionType uiType)
    {
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.DEFAULT_BUTTON_POSITION, uiType);
        MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.ButtonTap, false);
    }

    /// <summary>
    /// Called on each slider change. The volume is saved and applied immediately, while the
    /// analytics event waits for close.
    /// </summary>
    protected void OnMusicVolumeUpdate(float volume)
    {
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.DEFAULT_MUSIC_VOLUME, volume);
        MonoSingleton<AudioService>.Instance.SetVolumeBG(volume);
        musicChanged = true;
    }

    protected void OnSoundFXVolumeUpdate(float volume)
    {
        MonoSingleton<ConfigService>.Instance.SetPlayerPref(ConfigNames.DEFAULT_SOUND_VOLUME, volume);
        MonoSingleton<AudioService>.Instance.SetVolumeSFX(volume);
        soundFxChanged = true;
    }

    public void LoginToMobileSocialNetwork()
    {
        MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.ButtonTap, false);

        MonoSingleton<LoginService>.Instance.LoginToSocialPlatform();
    }

    /// <summary>
    /// Works as a toggle on the Facebook SDK's own login state. If logged in, it disconnects;
    /// otherwise it starts a login attempt and records that attempt in analytics.
    /// </summary>
    public void LoginToFacebook()
    {
        MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.ButtonTap, false);
        if (FB.IsLoggedIn)
        {
            MonoSingleton<LoginService>.Instance.DisconnectFacebook();
        }
        else
        {
            MonoSingleton<LoginService>.Instance.LoginToFacebook();
            Singleton<AnalyticsService>.Instance.SendEvent(Calleza.Enums.AnalyticEvent.ATTEMPT_CONNECT_FB_FROM_LOBBY);
        }
    }

    public void ConnectToFacebook()
    {
        MonoSingleton<LoginService>.Instance.ConnectToFacebook(true);
    }

    public void RestorePurchases()
    {
        Singleton<AnalyticsService>.Instance.SendEvent(Calleza.Enums.AnalyticEvent.RESTORE_PURCHASES);
        MonoSingleton<ServiceIAP>.Instance.RestorePurchases();
        MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.ButtonTap, false);
    }

    public void OnRateUs()
    {
        Singleton<ServiceRateUs>.Instance.RateUs();
        MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.ButtonTap, false);
    }

    public void OnOpenSupport()
    {
        Singleton<AnalyticsService>.Instance.SendEvent(Calleza.Enums.AnalyticEvent.CONTACT_SUPPORT);
        EmailSupport(GameDataContainer.PlayerData.PlayerId);
        MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.ButtonTap, false);
    }

    /// <summary>
    /// The logged values are read back from ConfigService, so they reflect the final slider
    /// positions. Leaving by the back button or by share skips this block, and the flags stay set
    /// until a later close.
    /// </summary>
    public void OnCloseSettings()
    {
        MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.ButtonTap, false);
        if (musicChanged)
        {
            Singleton<AnalyticsService>.Instance.SendEvent(Calleza.Enums.AnalyticEvent.MUSIC_VOLUME_STATE_UPDATED, MonoSingleton<ConfigService>.Instance.GetConfigFloat(ConfigNames.DEFAULT_MUSIC_VOLUME));
            musicChanged = false;
        }
        if (soundFxChanged)
        {
            Singleton<AnalyticsService>.Instance.SendEvent(Calleza.Enums.AnalyticEvent.SOUND_VOLUME_STATE_UPDATED, MonoSingleton<ConfigService>.Instance.GetConfigFloat(ConfigNames.DEFAULT_SOUND_VOLUME));
            soundFxChanged = false;
        }
        HideSettings();
    }

    /// <summary>
    /// Body layout: TEXT, three line breaks, the start marker, then one "Label value" line each for
    /// device id, player id, device name and device model, then the end marker. With the default
    /// playerId of 0, that line reads "Player Id: 0".
    /// </summary>
    private void EmailSupport(long playerId = 0)
    {
        StringBuilder sbBody = new StringBuilder();
        sbBody.Append(TEXT)
                .AppendLine()
                .AppendLine()
                .AppendLine()
                .Append(START_DO_NOT_MODIFY)
                .AppendLine()
                .AppendFormat("{0} {1}", DEVICE_ID, DeviceId)
                .AppendLine()
                .AppendFormat("{0} {1}", PLAYER_ID, playerId)
                .AppendLine()
                .AppendFormat("{0} {1}", DEVICE_NAME, DeviceName)
                .AppendLine()
                .AppendFormat("{0} {1}", DEVICE_MODEL, DeviceModel)
                .AppendLine()
                .Append(END_DO_NOT_MODIFY);
        Email(sbBody.ToString());
    }

    /// <summary>
    /// Subject and body are URL-escaped before going into the mailto query, so spaces and line
    /// breaks in the body survive. The recipient comes from SupportConfig, and OpenURL passes the
    /// link to the platform's mail handler.
    /// </summary>
    private void Email(string body)
    {
        StringBuilder sbMailTo = new StringBuilder();
        sbMailTo.AppendFormat("mailto:{0}?subject={1}&body={2}", MonoSingleton<ConfigService>.Instance.SupportConfig.EmailAddress, SUBJECT.EscapeURL(), body.EscapeURL());
        Application.OpenURL(sbMailTo.ToString());
    }

    /// <summary>
    /// Pushes every stored setting into the view using the same ConfigNames keys the setters write,
    /// so the view and the preferences stay in step.
    /// </summary>
    private void UpdateVolumeAndControls()
    {
        this.View.SetVolumeLevel(
            MonoSingleton<ConfigService>.Instance.GetConfigFloat(ConfigNames.DEFAULT_MUSIC_VOLUME),
            MonoSingleton<ConfigService>.Instance.GetConfigFloat(ConfigNames.DEFAULT_SOUND_VOLUME));
        this.View.SetControlType(MonoSingleton<ConfigService>.Instance.GetConfigEnum<MovementType>(ConfigNames.DEFAULT_CONTROLS));
        this.View.SetAlwaysMoveOn(MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.DEFAULT_ALWAYS_MOVE));
        this.View.SetButtonPosition(MonoSingleton<ConfigService>.Instance.GetConfigEnum<ButtonPositionType>(ConfigNames.DEFAULT_BUTTON_POSITION));
        this.View.SetVibration(MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.DEFAULT_VIBRATION));


        this.View.SetEveryplayFaceCam(MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.EVERYPLAY_FACE_CAM_ENABLE));
        this.View.SetRedGlow(MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.RED_GLOW));
        this.View.SetMovementArrow(MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.MOVEMENT_ARROW));
        this.View.SetFishDigit(MonoSingleton<ConfigService>.Instance.GetConfigBool(ConfigNames.FISH_SIZE_DIGIT));
    }

    private void OnFacebookConnected(bool isLoggedIn)
    {
        this.View.OnFacebookLoggedIn(isLoggedIn);
    }

    private void OnConnectedToSocialNetwork()
    {
        this.View.OnSocialLoggedIn(MonoSingleton<LoginService>.Instance.IsLoggedInToSocialService);
    }

    /// <summary>
    /// Runs on every ShowSettings, so the restore purchase control is switched off each time the
    /// popup opens.
    /// </summary>
    private void SwitchRestorepurchase()
    {
        this.View.SwitchRestorePurchaseOff();
    }

    /// <summary>
    /// The popup is hidden first and the capture is queued on UnityTaskManager with 100 as its
    /// delay argument, so the screenshot is taken in a later task than the hide call.
    /// </summary>
    public void OnShare()
    {
        HideSettings();

        MonoSingleton<UnityTaskManager>.Instance.AddTask(() =>
        {
            StartShareImage();
        }, 100);
    }

    private void StartShareImage()
    {
        // Creates a screen-sized RGB24 texture with no mipmaps. ReadPixels copies from the
        // currently active render target, Apply uploads the pixels, and the PNG bytes go to the
        // share service.
        Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        screenshot.ReadPixels(new Rect(0f, 0f, (float)Screen.width, (float)Screen.height), 0, 0);
        screenshot.Apply();
        Share.ShareImage(screenshot.EncodeToPNG(), SHARE_MESSAGE);
    }

    /// <summary>
    /// Only hides the popup: unlike OnCloseSettings, it plays no sound and sends no volume
    /// analytics.
    /// </summary>
    public override void OnAndroidBackButtonClicked()
    {
        HideSettings();
    }

    /// <summary>
    /// Maps each toggle event from the view to its setter. For enum settings the bool picks one of
    /// two values, and an unhandled type is only logged.
    /// </summary>
    private void OnToggleChanged(SettingToggleType type, bool status)
    {
        switch (type)
        {
            case SettingToggleType.CONTROL_TYPE:
                // Toggle on selects the joystick, off tap-to-move, as SettingsView shows them.
                SetMovementControls(status ? MovementType.JOYSTICK : MovementType.TAP);
                break;
            case SettingToggleType.BUTTON_POSITION:
                // True selects the left button layout, false the right one.
                SetControlUI(status ? ButtonPositionType.LEFT : ButtonPositionType.RIGHT);
                break;
            case SettingToggleType.ALWAYS_MOVE:
                SetAlwaysMove(status);
                break;
            case SettingToggleType.VIBRATE:
                SetVibration(status);
                break;
            case SettingToggleType.FACE_CAM:
                SetEveryplayFaceCam(status);
                break;
            case SettingToggleType.RED_GLOW:
                SetRedGlow(status);
                break;
            case SettingToggleType.MOVEMENT_ARROW:
                SetMovementArrow(status);
                break;
            case SettingToggleType.FISH_SIZE_DIGIT:
                SetFishSizeDigit(status);
                break;
            default:
                BranoVex.Util.Debug.LogWarningFormat("[Setting] SettingToggleType haven't handle yet : {0}", type);
                break;
        }
    }

}
