/*
 * Screen anchor positions for ads, with explicit values 0 to 6.
 */
namespace InMobiAds.Api
{
	public enum InMobiAdPosition
	{
		TopLeft = 0,
		TopCenter = 1,
		TopRight = 2,
		Centered = 3,
		BottomLeft = 4,
		BottomCenter = 5,
		BottomRight = 6
	}
}
