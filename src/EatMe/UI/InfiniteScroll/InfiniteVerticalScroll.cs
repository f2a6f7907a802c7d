/*
 * Gives the InfiniteScroll base its vertical axis: all sizes, positions and offsets are read and
 * built on y.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.UI.InfiniteScroll{
    public class InfiniteVerticalScroll : InfiniteScroll{
        protected override float GetSize(RectTransform item)
        {
            // An item's step is its LayoutElement minimum height plus the group spacing; for
            // example, minHeight 100 and spacing 10 give 110. Both components must be present.
            return item.GetComponent<LayoutElement>().minHeight + content.GetComponent<VerticalLayoutGroup>().spacing;
        }
        
        protected override float GetDimension(Vector2 vector)
        {
            return vector.y;
        }

        protected override Vector2 GetVector(float value)
        {
            return new Vector2(0, value);
        }
        
        protected override float GetPos(RectTransform item)
        {
            return item.localPosition.y + content.localPosition.y;
        }
        
        protected override int OneOrMinusOne()
        {
            return 1;
        }
    }
}
