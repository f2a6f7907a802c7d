/*
 * Adapts the base infinite scroll to the horizontal axis. Item sizes come from each item's
 * LayoutElement min width plus the layout group spacing, and positions and vectors use x with a
 * negated direction.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.UI.InfiniteScroll
{
    public class InfiniteHorizontalScroll : InfiniteScroll
    {
        protected override float GetSize(RectTransform item)
        {
            // For example, a minWidth of 120 and a spacing of 10 give 130.
            return item.GetComponent<LayoutElement>().minWidth + content.GetComponent<HorizontalLayoutGroup>().spacing;
        }

        protected override float GetDimension(Vector2 vector)
        {
            return vector.x;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(-value, 0);
        }

        protected override float GetPos(RectTransform item)
        {
            return -item.localPosition.x - content.localPosition.x;
        }

        protected override int OneOrMinusOne()
        {
            return -1;
        }
    }
}
