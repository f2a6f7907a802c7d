/*
 * Maps a fish bowl rarity to the local notification type announcing that a bowl of that rarity was
 * unlocked, written as an extension method on FishBowlRarity.
 */
using EatMe.PushNotification;
using EatMe.Scripts.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;

namespace EatMe.Util
{
	public static class FishBowlUtil 
	{
        public static LocalNotificationType RarityTypeToLocalToficationType(this FishBowlRarity rarity)
        {
            switch (rarity)
            {
                case FishBowlRarity.COMMON:       return LocalNotificationType.UNLOCKED_COMMON_FISH_BOWL;
                case FishBowlRarity.UNCOMMON:     return LocalNotificationType.UNLOCKED_UNCOMMON_FISH_BOWL;
                case FishBowlRarity.RARE:         return LocalNotificationType.UNLOCKED_RARE_FISH_BOWL;
                case FishBowlRarity.EPIC:         return LocalNotificationType.UNLOCKED_EPIC_FISH_BOWL;
                case FishBowlRarity.DIAMOND:      return LocalNotificationType.UNLOCKED_DIAMOND_FISH_BOWL;
                case FishBowlRarity.LEGENDARY:    return LocalNotificationType.UNLOCKED_LEGENDARY_FISH_BOWL;
            }

            // Reached for any rarity value without a case above; the value is logged and the
            // common notification type is returned, so callers always get a usable type.
            BranoVex.Util.Debug.LogWarning(rarity + " not mapped to LocalNotificationType!");
            return LocalNotificationType.UNLOCKED_COMMON_FISH_BOWL;
        }
    }
}
