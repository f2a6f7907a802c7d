using UnityEngine;
using UnityEngine.UI;

namespace EatMe.UI.InfiniteScroll
{
    /// <summary>
    /// A scroll list that never ends: an item scrolled a whole step past one edge of the view moves
    /// to the other end of the list. Subclasses give the axis: the item step, the component of a
    /// vector along the axis, the vector for a distance, an item's position as scrolled (positive
    /// past the start edge), and the sign that turns the scroll velocity into "towards the end".
    /// </summary>
    [RequireComponent(typeof(ScrollRect))]
    public abstract class InfiniteScroll : MonoBehaviour
    {
        [SerializeField]
        protected RectTransform content;

        private ScrollRect scrollRect;

        protected abstract float GetSize(RectTransform item);

        protected abstract float GetDimension(Vector2 vector);

        protected abstract Vector2 GetVector(float value);

        protected abstract float GetPos(RectTransform item);

        protected abstract int OneOrMinusOne();

        protected virtual void Awake()
        {
            scrollRect = GetComponent<ScrollRect>();
            scrollRect.onValueChanged.AddListener(OnScroll);
        }

        protected virtual void Start()
        {
            // The items are moved by hand from now on; a layout group would put them back.
            var layout = content.GetComponent<LayoutGroup>();
            if (layout != null)
                layout.enabled = false;
        }

        private void OnScroll(Vector2 normalizedPosition)
        {
            if (content.childCount == 0)
                return;

            float step = GetSize((RectTransform)content.GetChild(0));
            float listLength = step * content.childCount;
            float viewLength = GetDimension(((RectTransform)transform).rect.size);
            bool towardsEnd = GetDimension(scrollRect.velocity) * OneOrMinusOne() > 0;

            foreach (Transform child in content)
            {
                var item = (RectTransform)child;
                float pos = GetPos(item);
                if (towardsEnd && pos > step)
                    item.localPosition -= (Vector3)GetVector(listLength);
                else if (!towardsEnd && pos < -viewLength)
                    item.localPosition += (Vector3)GetVector(listLength);
            }
        }
    }
}
