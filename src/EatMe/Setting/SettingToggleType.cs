/*
 * Eight toggleable settings valued 0 to 7, from CONTROL_TYPE to FISH_SIZE_DIGIT.
 */
namespace EatMe.Setting
{
    public enum SettingToggleType
    {
		CONTROL_TYPE,
		BUTTON_POSITION,
		ALWAYS_MOVE,
		VIBRATE,
        FACE_CAM,
        RED_GLOW,
        MOVEMENT_ARROW,
        FISH_SIZE_DIGIT
    }
}
