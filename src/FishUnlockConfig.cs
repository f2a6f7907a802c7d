/// <summary>
/// Serializable unlock entry pairing a fish type with a currency and cost, plus an optional
/// game-service login requirement whose message is built from localized text.
/// </summary>
[System.Serializable]
public class FishUnlockConfig {
    private const string gamecenter_key = "FishUnlock_GameCenter";
    
    public EatMe.Character.FishType fishType;
    public CurrencyType currencyType;
    public int cost;
    public bool loginGameCenter;
    /// <summary>
    /// Localized name of the Android or iOS game service; other platforms get the literal
    /// "GAME_SERVICE".
    /// </summary>
    public string platform {
        get {
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android) {
                return SmartLocalization.LanguageManager.Instance.GetTextValue("GooglePlay");
            } else if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.IPhonePlayer) {
                return SmartLocalization.LanguageManager.Instance.GetTextValue("GameCenter");
            }
            return "GAME_SERVICE";
        }
    }
    /// <summary>
    /// Empty unless loginGameCenter is set. Otherwise it is the localized gamecenter_key text
    /// formatted with the platform name.
    /// </summary>
    public string unlockString {
        get {
            return loginGameCenter ? string.Format(localizationString, platform) : string.Empty;
        }
    }
    public string localizationString {
        get {
            return SmartLocalization.LanguageManager.Instance.GetTextValue(
                loginGameCenter ? gamecenter_key : string.Empty);
        }
    }
}
