/*
 * Awake compares screen width to height once; above 1.4 (1920x1080 gives about 1.78) it moves the
 * right panel to x = 0 and widens the fish background to 400, while 4:3 (1.33) keeps the authored
 * layout.
 */
using UnityEngine;

namespace Assets.EatMe.Scripts
{
    public class ChallengeInfoAspectRatio : MonoBehaviour
    {
        [SerializeField]
        private RectTransform rightPanelTransform;
        [SerializeField]
        private RectTransform fishesBackgroundTransform;

        private void Awake()
        {
            var aspectRatio = (float)Screen.width / (float)Screen.height;
            if (aspectRatio > 1.4f)
            {
                rightPanelTransform.anchoredPosition = new Vector2(0.0f, rightPanelTransform.anchoredPosition.y);
                fishesBackgroundTransform.sizeDelta = new Vector2(400.0f, fishesBackgroundTransform.sizeDelta.y);
            }
        }
    }
}
