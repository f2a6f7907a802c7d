/*
 * Lists lobby tutorial steps as implicit values starting at 0, grouped into runs of taps and
 * intros with tooltip steps near the end. Because every value is positional, any stored or
 * compared number depends on this exact order.
 */
namespace EatMe.Tutorial
{
	public enum LobbyTutorialState
	{
		/// <summary>
		/// LOBBY_WELCOME is 0, so a default-initialized state starts here.
		/// </summary>
		LOBBY_WELCOME,
        START_BATTLE,
		COMPLETED_FIRST_BATTLE,
		TAP_FISH_BOWL_SLOT,
		TAP_START_UNLOCK,
		TAP_FORCE_OPEN,
		TAP_OPEN,
		/// <summary>
		/// Closes the bowl steps, valued 3 to 6, at value 7.
		/// </summary>
		COMPLETED_FISHBOWL_TUTORIAL,
		TAP_FISH_COLLECTION,
		TAP_FEED_FOOD,
		INTRO_ITEM_LIST_FOR_FEEDING,
		INTRO_FEEDING_PROGRESS_BAR,
        INTRO_FEEDING_BENIFIT,
        TAP_FEED_ALL_ITEMS,
		TAP_FEED_BUTTON,
		COMPLETED_FEEDING_TUTORIAL,
        TAP_QUEST_TO_LEARN,
        INTRO_QUEST,
        INTRO_QUEST_1,
        CLOSE_QUEST_POPUP,
        COMPLETED_QUEST_INTRO_TUTORIAL,
        ONE_MORE_GAME,
        HAPPY_HUNTING,
        TAP_QUEST_TO_COLLECT,
        TAP_QUEST_CLIAM_REWARD,
        COMPLETED_QUEST_CLIAM_TUTORIAL,
        TAP_TO_CHANGE_FISH,
        INTRO_FISH_COLLECTION,
        INTRO_HAT_COLLECTION,
        SWIPE_TO_CHANGE_FISH,
        TAP_SELECT_FISH,
        COMPLETED_CHANGE_FISH_TUTORIAL,
        INTRO_BUY_SKIN_QUEST,
        COMPLETED_INTRO_BUY_SKIN_QUEST,
        TAP_CUSTOMIZE,
        INTRO_FISH_SKIN,
        TAP_SKIN_ICON,
        COMPLETED_CUSTOMIZE_SKIN,
        WELCOME_BACK_TUTORIAL,
        COMPLEYED_WELCOME_BACK_TUTORIAL,
        /// <summary>
        /// From here to PAGE_CHALLENGE_TOOLTIP, values 40 to 51 are single tooltip steps rather
        /// than multi-step runs.
        /// </summary>
        DAILY_SHOP_TOOLTIP,
        PAGE_LEADERBOAED_TOOLTIP,
        PAGE_FRIEND_TOOLTIP,
        PAGE_TOURAMENT_TOOLTIP,
        PAGE_SHOP_TOOLTIP,
        QUEST_TOOLTIP,
        DAILYTASK_TOOLTIP,
        DAILYREWARD_TOOLTIP,
        GET_FREE_SHELL_TOOLTIP,
        FB_CONNECT_TOOLTIP,
        PAGE_CLANS_TOOLTIP,
        PAGE_CHALLENGE_TOOLTIP,
        /// <summary>
        /// COMPLETED is 52 and ERROR is 53, so the hatch steps below take 54 to 56 and sit
        /// numerically after both.
        /// </summary>
        COMPLETED,
		ERROR,
        /// <summary>
        /// Steps of the fish info popup (hatching an evolution), added last so no value changes.
        /// </summary>
        CLOSE_FISHSETINFOPOPUP,
        TAP_START_HATCH,
        TAP_SPEEDUP_HATCH
	}
}
