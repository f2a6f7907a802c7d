/*
 * Builds the settings popup. It localizes the labels and toggle groups, shows the account link
 * state, and turns user input into events or calls on the ControllerPopupSettings popup
 * controller. Toggle groups report through OnSettingUpdated to small handlers that tag each change
 * with a SettingToggleType and raise OnToggleChangedEvent, and the sliders raise the music and
 * sound volume events. Login, restore, share, rate, support and close actions go straight to the
 * popup controller. The Set methods push outside values into the toggles and sliders. Awake runs
 * SetupUI and wires closing, and Start wires the change handlers and fills the text.
 */
using EatMe.Movement;
using EatMe.Setting;
using EatMe.UI.Game;
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SettingsView : MonoBehaviour, BranoVex.Util.IView
{

    public Button CloseButton;
    public Button MaskUI;
    public Text MusicText;
    public Text SoundText;

    public SettingToggleGroupView ControlType;
    public SettingToggleGroupView ButtonPosition;
    public SettingToggleGroupView AlwaysMove;
    public SettingToggleGroupView Vibrate;
    public SettingToggleGroupView FaceCam;
    public SettingToggleGroupView RedGlow;
    public SettingToggleGroupView MovementArrow;
    public SettingToggleGroupView FishSizeDigit;

    public Slider SliderMusic;
    public Slider SliderSound;

    public Image socialImage;
    public Sprite gameCenterIcon;
    public Sprite googlePlayIcon;

    public Text socialText;
    public Text RestoreText;
    public Text SupportText;
    public Text VersionText;
    public Text PlayerIDText;
    public Text AccountLinkText;
    public Text AccountNameText;

    public Image AccountSocialButtonImage;
    public Text AccountSocialButtonText;
    public Text FacebookButtonText;

    public GameObject AccountButtonGroup;
    public GameObject SocialLoginObject;
    public Button FacebookLoginObject;
    public GameObject RestorePurchaseObject;

    public GameObject ShareObject;
    public GameObject RateUsObject;
    

    private string accountLinkedString;
    private string accountNotLinkedString;

    /// <summary>
    /// Display names filled in Start and reused by UpdateAccountLinkedUI as the linked account
    /// name.
    /// </summary>
    private string socialString;
    private string fbString;

    public event Action<float> OnMusicVolumeChangedEvent;
    public event Action<float> OnSoundVolumeChangedEvent;
    public event Action<SettingToggleType, bool> OnToggleChangedEvent;

    private void Awake()
    {
        SetupUI();
        CloseButton.onClick.AddListener(OnCloseSettings);
        // The background mask uses the same close call as the close button, so a tap outside the
        // panel also closes it.
        MaskUI.onClick.AddListener(OnCloseSettings);
    }

    private void Start()
    {
        // Handlers are attached here rather than in Awake, so values pushed through the Set
        // methods before Start raise no change events through them.
        SetupClickHandlers();

        socialImage.sprite = googlePlayIcon;
        
        socialText.text = "Game Service";
        AccountSocialButtonImage.sprite = googlePlayIcon;
       
        // The social login entry starts hidden; OnSocialLoggedIn later shows it only while the
        // player is not logged in.
        SocialLoginObject.SetActive(false);

        socialString = GetTextValue("GooglePlay");
        fbString = GetTextValue("GenericSetting_Facebook");
        socialText.text = socialString;

        AccountSocialButtonText.text = string.Format(LanguageManager.Instance.GetTextValue("Friend_SocialConnect"), socialString);
        // The label depends on the social service login, not on IsLoggedInToFacebook;
        // OnSocialLoggedIn works it out again the same way.
        FacebookButtonText.text = EatMe.Scripts.Util.MonoSingleton<BranoVex.Auth.LoginService>.Instance.IsLoggedInToSocialService ?
            LanguageManager.Instance.GetTextValue("Friend_Connect") : LanguageManager.Instance.GetTextValue("Friend_FacebookConnect");

        VersionText.text = GetTextValue("GenericSetting_Version") + " " + EatMe.Scripts.Util.MonoSingleton<EatMe.Config.ConfigService>.Instance.Config.AuthConfig.ClientVersionStr;

        // Translate soundmanger
        MusicText.text = GetTextValue("GenericSetting_Music");
        SoundText.text = GetTextValue("GenericSetting_Sound");

        // Translate buttons
        AlwaysMove.UpdateLocalization("GenericSetting_AlwaysMove", "GenericSetting_On", "GenericSetting_Off");
        Vibrate.UpdateLocalization("GenericSetting_Vibrate", "GenericSetting_On", "GenericSetting_Off");
        ControlType.UpdateLocalization("GenericSetting_Controls", "GenericSetting_Joystick", "GenericSetting_TapToMove");
        ButtonPosition.UpdateLocalization("GenericSetting_ButtonPosition", "GenericSetting_Left", "GenericSetting_Right");
        FaceCam.UpdateLocalization("GenericSetting_EveryplayFaceCam", "GenericSetting_On", "GenericSetting_Off");
        RedGlow.UpdateLocalization("Setting_RedGlow", "GenericSetting_On", "GenericSetting_Off");
        MovementArrow.UpdateLocalization("Setting_MovementArrow", "GenericSetting_On", "GenericSetting_Off");
        FishSizeDigit.UpdateLocalization("Setting_FishSizeDigit", "GenericSetting_On", "GenericSetting_Off");

        RestoreText.text = GetTextValue("GenericSetting_Restore");
        SupportText.text = GetTextValue("GenericSetting_Support");

        // Must come after the socialString and fbString assignments above, because the account
        // name text reads them.
        UpdateAccountLinkedUI();
    }

    string GetTextValue(string key)
    {
        return LanguageManager.Instance.GetTextValue(key);
    }

    public void SetPlayerId(long id)
    {
        // The localized text is used as a format string that receives the numeric id.
        PlayerIDText.text = string.Format(GetTextValue("GenericSetting_PlayerId"), id);
    }

    private void SetupClickHandlers()
    {
        ControlType.OnSettingUpdated += OnToggleJoystick;
        ButtonPosition.OnSettingUpdated += OnToggleLeftHandedControl;
        AlwaysMove.OnSettingUpdated += OnToggleAlwaysMoveOn;
        Vibrate.OnSettingUpdated += OnToggleVibrateOn;
        FaceCam.OnSettingUpdated += OnToggleEveryplayFaceCamOn;
        RedGlow.OnSettingUpdated += OnToggleRedGlowOn;
        MovementArrow.OnSettingUpdated += OnToggleMovementArrowOn;
        FishSizeDigit.OnSettingUpdated += OnToggleFishSizeDigitOn;

        SliderMusic.onValueChanged.AddListener(OnMusicVolumeChanged);
        SliderSound.onValueChanged.AddListener(OnSoundVolumeChanged);
    }

    /// <summary>
    /// All eight toggle handlers pass through here, and nothing is raised when there are no
    /// subscribers.
    /// </summary>
    private void OnToggleChanged(SettingToggleType type, bool flag)
    {
        if (OnToggleChangedEvent != null)
            OnToggleChangedEvent(type, flag);
    }

    private void OnMusicVolumeChanged(float volume)
    {
        if (OnMusicVolumeChangedEvent != null)
            OnMusicVolumeChangedEvent(volume);
    }

    private void OnSoundVolumeChanged(float volume)
    {
        if (OnSoundVolumeChangedEvent != null)
            OnSoundVolumeChangedEvent(volume);
    }

    private void OnToggleJoystick(bool status)
    {
        // For ControlType, true means joystick, which matches SetControlType.
        OnToggleChanged(SettingToggleType.CONTROL_TYPE, status);
    }

    private void OnToggleLeftHandedControl(bool isLeft)
    {
        // For ButtonPosition, true means left, which matches SetButtonPosition.
        OnToggleChanged(SettingToggleType.BUTTON_POSITION, isLeft);
    }

    private void OnToggleAlwaysMoveOn(bool status)
    {
        OnToggleChanged(SettingToggleType.ALWAYS_MOVE, status);
    }

    private void OnToggleVibrateOn(bool status)
    {
        OnToggleChanged(SettingToggleType.VIBRATE, status);
    }

    private void OnToggleEveryplayFaceCamOn(bool status)
    {
        OnToggleChanged(SettingToggleType.FACE_CAM, status);
    }

    private void OnToggleRedGlowOn(bool status)
    {
        OnToggleChanged(SettingToggleType.RED_GLOW, status);
    }

    private void OnToggleMovementArrowOn(bool status)
    {
        OnToggleChanged(SettingToggleType.MOVEMENT_ARROW, status);
    }

    private void OnToggleFishSizeDigitOn(bool status)
    {
        OnToggleChanged(SettingToggleType.FISH_SIZE_DIGIT, status);
    }

    private void UpdateAccountLinkedUI()
    {
        bool isSocialLoggedIn = EatMe.Scripts.Util.MonoSingleton<BranoVex.Auth.LoginService>.Instance.IsLoggedInToSocialService;
        bool isFacebookLoggedIn = EatMe.Scripts.Util.MonoSingleton<BranoVex.Auth.LoginService>.Instance.IsLoggedInToFacebook;
        // The account counts as linked if either the social service login or the Facebook login is
        // active; when linked, the connect buttons are hidden and the account name is shown.
        bool isLoggedIn = isSocialLoggedIn || isFacebookLoggedIn;
        AccountLinkText.text = isLoggedIn ? GetTextValue("GenericSetting_AccountLinked") : GetTextValue("GenericSetting_AccountNotLinked");
        AccountLinkText.color = isLoggedIn ? Color.green : Color.red;
        //connect-disconnect button
        AccountButtonGroup.SetActive(!isLoggedIn);
        //name of connected account
        AccountNameText.gameObject.SetActive(isLoggedIn);
        // When both logins are active the social name is shown. When neither is, fbString is still
        // assigned, but the text is hidden.
        AccountNameText.text = isSocialLoggedIn ? socialString : fbString; //prioritize socialString over fbString
    }

    public void OnToggleMobileSocialNetwork()
    {
        BranoVex.Util.Debug.Log("MobileSocialNetwork ConnectConfig");
        BranoVex.Util.PopupController<ControllerPopupSettings>.Instance.LoginToMobileSocialNetwork();
    }

    public void OnToggleFacebookConnect()
    {
        BranoVex.Util.PopupController<ControllerPopupSettings>.Instance.LoginToFacebook();
    }

    public void OnToggleRestorePurchases()
    {
        BranoVex.Util.PopupController<ControllerPopupSettings>.Instance.RestorePurchases();
    }

    public void OnShare()
    {
        BranoVex.Util.PopupController<ControllerPopupSettings>.Instance.OnShare();
    }

    public void OnRateUs()
    {
        BranoVex.Util.PopupController<ControllerPopupSettings>.Instance.OnRateUs();
    }

    public void OnOpenSupport()
    {
        BranoVex.Util.PopupController<ControllerPopupSettings>.Instance.OnOpenSupport();
    }

    public void OnCloseSettings()
    {
        BranoVex.Util.PopupController<ControllerPopupSettings>.Instance.OnCloseSettings();
    }

    public void SetEveryplayFaceCam(bool enable)
    {
        FaceCam.SetToggleActive(enable);
    }

    public void SetVolumeLevel(float musicVol = 1.0f, float soundVol = 1.0f)
    {
        // Assigning Slider.value raises onValueChanged when the value changes, so after Start this
        // also fires the volume events; both values default to 1.
        SliderMusic.value = musicVol;
        SliderSound.value = soundVol;
    }

    public void SetControlType(MovementType mType)
    {
        // The toggle holds a bool, so any movement type other than JOYSTICK shows as the off side.
        ControlType.SetToggleActive(mType == MovementType.JOYSTICK);
    }

    public void SetButtonPosition(ButtonPositionType type)
    {
        // Any position other than LEFT shows as the off side.
        ButtonPosition.SetToggleActive(type == ButtonPositionType.LEFT);
    }

    public void SetAlwaysMoveOn(bool flag)
    {
        AlwaysMove.SetToggleActive(flag);
    }

    public void SetVibration(bool isOn)
    {
        Vibrate.SetToggleActive(isOn);
    }

    public void SetRedGlow(bool flag)
    {
        RedGlow.SetToggleActive(flag);
    }

    public void SetMovementArrow(bool flag)
    {
        MovementArrow.SetToggleActive(flag);
    }

    public void SetFishDigit(bool flag)
    {
        FishSizeDigit.SetToggleActive(flag);
    }

    public void OnFacebookLoggedIn(bool isLoggedIn)
    {
        // The flag is ignored; the account UI is rebuilt from the login service's current state.
        UpdateAccountLinkedUI();
    }

    public void OnSocialLoggedIn(bool isLoggedIn)
    {
        SocialLoginObject.SetActive(!isLoggedIn);
        // Removing the listeners first keeps repeated calls from stacking several
        // ConnectToFacebook handlers on one click.
        FacebookLoginObject.onClick.RemoveAllListeners();
        FacebookLoginObject.onClick.AddListener(BranoVex.Util.PopupController<ControllerPopupSettings>.Instance.ConnectToFacebook);
        FacebookButtonText.text = EatMe.Scripts.Util.MonoSingleton<BranoVex.Auth.LoginService>.Instance.IsLoggedInToSocialService ?
            LanguageManager.Instance.GetTextValue("Friend_Connect") : LanguageManager.Instance.GetTextValue("Friend_FacebookConnect");
        UpdateAccountLinkedUI();
    }

    public void SwitchRestorePurchaseOff()
    {
        RestorePurchaseObject.SetActive(false);
        // Only the restore entry is turned off; the share entry is set again from isDeviceBuild.
        ShareObject.SetActive(isDeviceBuild);
    }

    public void SetEveryplaySupported(bool isSupport)
    {
        // The face cam toggle shows only when isDeviceBuild and isSupport are both true, and this
        // replaces the visibility that SetupUI set.
        FaceCam.SetActive(isDeviceBuild && isSupport);
    }

    /// <summary>
    /// Runs from Awake; calls to SwitchRestorePurchaseOff and SetEveryplaySupported made after that
    /// change some of these same objects.
    /// </summary>
    private void SetupUI()
    {
        ControlType.SetActive(isDeviceBuild);
        ButtonPosition.SetActive(isDeviceBuild);
        Vibrate.SetActive(isDeviceBuild);
        FaceCam.SetActive(isDeviceBuild);
        RestorePurchaseObject.SetActive(isDeviceBuild);
        ShareObject.SetActive(isDeviceBuild);
        RateUsObject.SetActive(isDeviceBuild);
    }

    private bool isDeviceBuild { get { return true; } }
}
