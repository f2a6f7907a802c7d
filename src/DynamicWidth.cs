/*
 * Each frame, resizes this UI element horizontally to the widest listed reference rect plus 100
 * units.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class DynamicWidth : MonoBehaviour
{
	protected RectTransform rectTransform { get { return transform as RectTransform; } }
	public List<RectTransform> referenceTransform;

	void Update()
	{
		// Max throws if the list is empty.
		float width = referenceTransform.Max(r => r.rect.width) + 100;
		rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
	}
}
