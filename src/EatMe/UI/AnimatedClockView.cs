/*
 * Shows a countdown as text and advances a ticker image a quarter turn each time the given seconds
 * change. Calls with an unchanged value do nothing, and SetActive hides the clock through its
 * CanvasGroup.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.UI
{
    public class AnimatedClockView : MonoBehaviour
    {
        public Image bg;
        public Image ticker;
        public Text clockText;

        public CanvasGroup canvasGroup;

        private int lastTimeInSec;
        private int tickerIndex;

        public void UpdateClockTimer(int timeInSec)
        {
            if (lastTimeInSec != timeInSec)
            {
                lastTimeInSec = timeInSec;
                tickerIndex++;
                RotateTicker();
                clockText.text = TimeUtil.GetDHMSTimeString(timeInSec);
            }
        }

        private void RotateTicker()
        {
            // tickerIndex runs 1 to 4 here, giving -90 to -360 degrees. It wraps to 0 only after
            // the angle is taken, so the fourth tick rotates to -360 and the next goes back to
            // -90.
            float angle = tickerIndex * -90;
            iTween.RotateTo(ticker.gameObject,
                            iTween.Hash("islocal", true, "easetype", iTween.EaseType.easeInOutBack, "time", 0.25f, "z",
                                        angle));
            tickerIndex %= 4;
        }

        public void SetActive(bool flag)
        {
            canvasGroup.alpha = flag ? 1 : 0;
            canvasGroup.interactable = flag;
            canvasGroup.blocksRaycasts = flag;
        }
    }
}
