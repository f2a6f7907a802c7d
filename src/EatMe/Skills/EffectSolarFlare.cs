/*
 * Fades a full-screen flare in, and when removing it with a duration, shows the corners fully,
 * fades the flare out and then fades the corners out one after the other. Each call first stops
 * every running fade, so two fades never fight over the same alpha.
 */
using System.Collections;
using UnityEngine;


namespace EatMe.Skills
{
    public class EffectSolarFlare : MonoBehaviour
    {
        public CanvasGroup solarFlareImage;
        public CanvasGroup Corners;

        private void Awake()
        {
            Corners.alpha = 0f;
            solarFlareImage.alpha = 0f;
        }

        public void StartEffect(float timeDuration = 0f)
        {
            StopAllCoroutines();
            StartCoroutine(TweenColor(solarFlareImage, timeDuration, 0f, 1f));
        }

        public void RemoveEffect(float timeDuration = 0f)
        {
            StopAllCoroutines();
            // A coroutine can't start on an inactive object, so in that case, or with no duration,
            // both layers are cleared at once.
            if (timeDuration > 0f && this.gameObject.activeInHierarchy)
            {
                StartCoroutine(StartRemoveEffect(timeDuration));
            }
            else
            {
                solarFlareImage.alpha = 0f;
                Corners.alpha = 0f;
            }
        }

        private IEnumerator StartRemoveEffect(float timeDuration)
        {
            Corners.alpha = 1f;
            yield return StartCoroutine(TweenColor(solarFlareImage, timeDuration, 1f, 0f));
            yield return StartCoroutine(TweenColor(Corners, timeDuration, 1f, 0f));
        }

        private IEnumerator TweenColor(CanvasGroup canvas, float duration, float startAlpha, float endAlpha)
        {
            // With a duration of 0 the loop is skipped and the alpha is set straight to the end
            // value.
            float timer = 0;
            canvas.alpha = startAlpha;
            while (timer < duration)
            {
                yield return new WaitForEndOfFrame();
                timer += Time.deltaTime;
                // The lerp fraction can pass 1 on the last frame; Mathf.Lerp clamps it, and the
                // line after the loop sets the exact end value.
                canvas.alpha = Mathf.Lerp(startAlpha, endAlpha, timer / duration);
            }
            canvas.alpha = endAlpha;
        }
    }
}
