/*
 * A region background image in the custom scroll view; its id is its position among siblings, and
 * alpha changes apply at once.
 */
using EatMe.GameMode;
using BranoVex.CustomScrollview;
using UnityEngine;
using UnityEngine.UI;

public class RegionBackgroundView : MonoBehaviour, ICustomScrollviewItem
{
	public RawImage rawImage;

	public int ItemId
	{
		get { return transform.GetSiblingIndex(); }
	}

	public float Alpha
	{
		get { return rawImage.color.a; }
		set { rawImage.CrossFadeAlpha(value, 0, true); }
	}

	public void UpdateBackground(GameModePopupData data)
	{
		rawImage.texture = data.RegionBackground;
	}
}
