/*
 * Base for UI views. It shows and hides through a CanvasGroup, reparents and orders its transform,
 * destroys its GameObject when unloaded, and looks up localized text.
 */
using BranoVex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Util
{
    public abstract class BasicView : MonoBehaviour, IView
    {
        public CanvasGroup canvasGroup;

        public virtual void SetActive(bool flag)
        {
            SetCanvasGroupActive(canvasGroup, flag);
        }

        public virtual void SetParent(Transform parent)
        {
            // Passing false keeps local position, rotation and scale, so the view keeps its layout
            // under the new parent.
            transform.SetParent(parent, false);
        }

        public virtual void SetSiblingIndex(int order)
        {
            transform.SetSiblingIndex(order);
        }

        public virtual Transform GetTransform()
        {
            return transform;
        }

        internal virtual void Unload()
        {
            Destroy(gameObject);
        }

        protected virtual void SetCanvasGroupActive(CanvasGroup canvas, bool flag)
        {
            canvas.alpha = flag ? 1 : 0;
            canvas.blocksRaycasts = flag;
            canvas.interactable = flag;
        }

        protected virtual string GetLocalization(string key)
        {
            var result = LanguageManager.Instance.GetTextValue(key);
            // A missing or empty translation falls back to the key itself, so the UI never shows
            // blank text.
            return string.IsNullOrEmpty(result) ? key : result;
        }
    }
}
