/*
 * A serializable icon scale for one product type and item id, defaulting to 1.
 */
using System;
using Calleza.Enums;

[Serializable]
public class IconScaleData
{
	public ProductType protectType;
	public int itemId;
	public float scale = 1;
}
