/*
 * One label and value row of the statistics popup, tinted with alternating transparency.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FishCollection
{
    public class FishInfoItemView : MonoBehaviour
    {
        public Image background;
        public Text title;
        public Text value;

        private Color color;

        private void Awake()
        {
            color = background.color;
        }

        public void SetItemInfo(FishStatisticsItem info)
        {
            // Sibling 0 gets alpha 1, sibling 1 gets alpha 0, and so on, giving striped rows that
            // keep the original RGB.
            color.a = (this.transform.GetSiblingIndex() + 1) % 2;
            background.color = color;
            title.text = info.Name;
            value.text = info.Statistics;
        }
    }
}
