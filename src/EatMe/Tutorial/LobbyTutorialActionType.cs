/*
 * Four action kinds, from TOOLTIP at 0 to FORCE_INTRO at 3.
 */
namespace EatMe.Tutorial
{
	public enum LobbyTutorialActionType
	{
		TOOLTIP,
		CALLOUT,
		FORCE_CLICK,
        FORCE_INTRO,
	}
}
