/*
 * Groups lookup keys for the settings screen as const strings. Const members are implicitly
 * static, so they are read through the type name, an instance of this struct carries no data, and
 * other assemblies copy the values in at build time.
 */
namespace EatMe.UI.Generic
{
    public struct GenericSettingTextKeys
    {
        public const string SettingTitleKey = "GenericSetting_Title";
        public const string MusicKey = "GenericSetting_Music";
        public const string SoundKey = "GenericSetting_Sound";
        public const string ControlsKey = "GenericSetting_Controls";
        public const string AlwaysMoveKey = "GenericSetting_AlwaysMove";
        public const string VibrateKey = "GenericSetting_Vibrate";
        public const string JoystickKey = "GenericSetting_Joystick";
        public const string TapToMoveKey = "GenericSetting_TapToMove";
        public const string OnKey = "GenericSetting_On";
        public const string OffKey = "GenericSetting_Off";
        public const string RestoreKey = "GenericSetting_Restore";
        public const string SupportKey = "GenericSetting_Support";
        public const string VersionKey = "GenericSetting_Version";
        public const string PlayerIDKey = "GenericSetting_PlayerId";
        public const string PushNotificationKey = "GenericSetting_PushNotification";
		public const string ButtonPositionKey = "GenericSetting_ButtonPosition";
		public const string LeftKey = "GenericSetting_Left";
		public const string RighttKey = "GenericSetting_Right";
		public const string EveryplayFaceCamKey = "GenericSetting_EveryplayFaceCam";

        public const string AccountLinkedKey = "GenericSetting_AccountLinked";
        public const string AccountNotLinkedKey = "GenericSetting_AccountNotLinked";
        /// <summary>
        /// These two values have no GenericSetting_ prefix, unlike their neighbours, so they
        /// resolve under different key names.
        /// </summary>
        public const string GameCenterKey = "GameCenter";
        public const string GooglePlayGamesKey = "GooglePlay";
        public const string FacebookKey = "GenericSetting_Facebook";


    }
}
