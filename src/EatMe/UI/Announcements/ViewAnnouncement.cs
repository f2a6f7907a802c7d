using System.Collections;
using BranoVex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.UI.Announcements
{
    /// <summary>
    /// A short message banner: it appears with the message and hides itself after the given time.
    /// A typed announcement shows the localized text keyed by the type's name, with the value
    /// filled into it when there is one.
    /// </summary>
    public class ViewAnnouncement : MonoBehaviour, IView
    {
        public Text messageText;

        private Coroutine hideCoroutine;

        void Awake()
        {
            gameObject.SetActive(false);
        }

        public void ShowAnnouncement(AnnouncementType type, float timeDuration, object value = null)
        {
            string message = LanguageManager.Instance.GetTextValue(type.ToString());
            ShowAnnouncement(value != null ? string.Format(message, value) : message, timeDuration);
        }

        public void ShowAnnouncement(string message, float timeDuration)
        {
            messageText.text = message;
            gameObject.SetActive(true);
            transform.SetAsLastSibling();
            // A new message restarts the time.
            if (hideCoroutine != null)
            {
                StopCoroutine(hideCoroutine);
            }
            hideCoroutine = StartCoroutine(HideAfter(timeDuration));
        }

        private IEnumerator HideAfter(float timeDuration)
        {
            yield return new WaitForSeconds(timeDuration);
            hideCoroutine = null;
            gameObject.SetActive(false);
        }
    }
}
