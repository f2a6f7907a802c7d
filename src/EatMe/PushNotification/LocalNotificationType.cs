/*
 * Nine notification kinds: six bowl unlocks by rarity, valued 0 to 5, then the bowl reminder and
 * two evolution kinds, valued 6 to 8.
 */
namespace EatMe.PushNotification
{
	public enum LocalNotificationType
	{
        UNLOCKED_COMMON_FISH_BOWL,
        UNLOCKED_UNCOMMON_FISH_BOWL,
        UNLOCKED_RARE_FISH_BOWL,
        UNLOCKED_EPIC_FISH_BOWL,
        UNLOCKED_DIAMOND_FISH_BOWL,
        UNLOCKED_LEGENDARY_FISH_BOWL,
		FORGOT_TO_UNLOCK_BOWL,
        UNLOCKED_FISH_EVO,
        FORGOT_TO_UNLOCK_FISH_EVO,
	}
}
