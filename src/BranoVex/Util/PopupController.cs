using EatMe.Popup;
using EatMe.Scripts.Util;

namespace BranoVex.Util
{
    /// <summary>
    /// Base of every popup: a scene singleton whose GameObject is active only while the popup is
    /// shown. Show and Hide report to PopupManager, which keeps the stack of shown popups and the
    /// queue of popups waiting to be shown.
    /// </summary>
    public abstract class PopupController<T> : MonoSingleton<T>, IPopupController
        where T : MonoSingleton<T>, IPopupController
    {
        private bool isShown;

        /// <summary>
        /// The popup in the scene, or else the one PopupManager loads from "Popup/" plus the type
        /// name.
        /// </summary>
        public new static T Instance
        {
            get
            {
                if (!HasInstance && FindObjectOfType<T>() == null)
                {
                    MonoSingleton<PopupManager>.Instance.Open<T>();
                }
                return MonoSingleton<T>.Instance;
            }
        }

        public bool isPopupShown
        {
            get { return isShown; }
        }

        /// <summary>
        /// Shown and its GameObject active.
        /// </summary>
        public bool isVisible
        {
            get { return isShown && gameObject.activeInHierarchy; }
        }

        /// <summary>
        /// A popup starts hidden; it appears on Show.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();
            if (!isShown)
            {
                gameObject.SetActive(false);
            }
        }

        public virtual void Show()
        {
            isShown = true;
            Enable();
            // Drawn over its siblings.
            transform.SetAsLastSibling();
            MonoSingleton<PopupManager>.Instance.OnPopupShown(this);
        }

        public virtual void Hide()
        {
            isShown = false;
            Disable();
            MonoSingleton<PopupManager>.Instance.OnPopupHide(this);
        }

        /// <summary>
        /// Shows the popup when no other popup is showing, otherwise after the ones before it close.
        /// </summary>
        public virtual void QueueShow()
        {
            MonoSingleton<PopupManager>.Instance.QueueOpenPopup(this);
        }

        /// <summary>
        /// By default the back button closes the popup.
        /// </summary>
        public virtual void OnAndroidBackButtonClicked()
        {
            Hide();
        }
    }
}
