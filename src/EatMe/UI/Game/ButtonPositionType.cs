/*
 * Two button sides, LEFT as 0 (the default) and RIGHT as 1.
 */
namespace EatMe.UI.Game
{
	public enum ButtonPositionType
	{
		LEFT,
		RIGHT,
	}

}
