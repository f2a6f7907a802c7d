/*
 * Shows or hides a page through its CanvasGroup's alpha, interactivity and raycast blocking
 * together, leaving the GameObject active; Awake caches the group.
 */
using UnityEngine;

namespace EatMe.UI
{
    public class LobbyPage : MonoBehaviour
    {
        protected virtual void Awake()
        {
            canvasGroup = GetComponent<CanvasGroup>();
        }

        public virtual void ShowPage(bool active)
        {
            canvasGroup.alpha = active ? 1 : 0;
            canvasGroup.interactable = active;
            canvasGroup.blocksRaycasts = active;
        }

        private CanvasGroup canvasGroup;
    }
}
