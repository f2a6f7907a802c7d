/*
 * Drives one shop category tab. A click raises OnRequestChangeCategory with its categoryType, and
 * SetActive swaps the tab sprite, tints the glow and animates the size. width holds the inactive
 * size in x and the active size in y. AnimateWidth interpolates the layout element's preferred
 * size from its current value over ANIMATE_TIME seconds, and starting a new animation stops the
 * running one.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Shop
{
    public class ShopCateoryButton : MonoBehaviour
    {
        public ShopCategoryType categoryType;
        public Button button;

        public RectTransform buttonTransform;
        public Image background;
        public Sprite normalTab;
        public Sprite activeTab;

        public Vector2 width;

        [SerializeField]
        private Image glowImage;
        public LayoutElement layoutElement;

        private Coroutine animateTask;
        private const float ANIMATE_TIME = 0.25f;

        private bool isActive = false;

        public event Action<ShopCategoryType> OnRequestChangeCategory;

        private void Awake()
        {
            button.onClick.AddListener(OnButtonClicked);
        }

        private void OnButtonClicked()
        {
            if (OnRequestChangeCategory != null)
            {
                OnRequestChangeCategory(categoryType);
            }
        }

        private void OnWidthUpdate(float newWidth)
        {
            // Width and height are set together, so the tab stays square while it animates.
            layoutElement.preferredWidth = layoutElement.preferredHeight = newWidth;
            
        }

        private IEnumerator AnimateWidth(float targetWidth, float time)
        {
            float timer = 0f;
            float fromWidth = layoutElement.preferredWidth;
            while (timer < time)
            {
                timer += Time.deltaTime;
                // On the last frame timer / time can exceed 1. Mathf.Lerp clamps it, so the size
                // ends exactly on the target.
                OnWidthUpdate(Mathf.Lerp(fromWidth, targetWidth, timer / time));
                yield return null;
            }
            // Clearing the handle tells SetActive that no animation is running.
            animateTask = null;
        }

        public void SetActive(bool active)
        {
            if(isActive != active)
            {
                // On an inactive GameObject nothing changes, not even isActive, so a later call
                // with the same value will apply the change again.
                if (gameObject.activeSelf)
                {
                    isActive = active;
                    background.sprite = active ? activeTab : normalTab;
                    // Alpha 128 is about half opacity: a dark glow when active and a white glow
                    // otherwise.
                    glowImage.color = (active ? (Color)new Color32(0, 0, 0, 128) : (Color)new Color32(255, 255, 255, 128));
                    if (animateTask != null)
                    {
                        StopCoroutine(animateTask);
                        animateTask = null;
                    }
                    animateTask = StartCoroutine(AnimateWidth(active ? width.y : width.x, ANIMATE_TIME));
                }
            }
            
        }
    }
}
