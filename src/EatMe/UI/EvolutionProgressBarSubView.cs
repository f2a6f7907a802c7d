using UnityEngine;
using UnityEngine.UI;

namespace EatMe.UI
{
    /// <summary>
    /// One segment of the evolution progress bar: it fills from its base food count to its maximum,
    /// and shows a lock while the evolution it leads to is locked.
    /// </summary>
    public class EvolutionProgressBarSubView : MonoBehaviour
    {
        public Image fillImage;
        public GameObject lockIcon;
        public GameObject maxEvolutedEffect;

        public void Init(int cur, int max, int basic, bool unlocked)
        {
            lockIcon.SetActive(!unlocked);
            maxEvolutedEffect.SetActive(false);
            UpdateProgressBarRatio(cur, max, basic);
        }

        /// <summary>
        /// The fill is the share of the way from basic to max, e.g. 20 of 10..30 fills half; a
        /// segment with no length stays empty.
        /// </summary>
        public void UpdateProgressBarRatio(int cur, int max, int basic)
        {
            fillImage.fillAmount = max > basic ? Mathf.Clamp01((float)(cur - basic) / (max - basic)) : 0f;
        }

        public void UpdatePrgressBarToMaxEvoluted()
        {
            fillImage.fillAmount = 1f;
            maxEvolutedEffect.SetActive(true);
        }
    }
}
