using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace BranoVex.Util
{
    /// <summary>
    /// Toggle button.
    /// Works like a toggle but uses a button with 2 different images for activated/not activated states, and 2
    /// different text colors. We can use the inspector or public methods to activate and deactivate the toggle.
    /// Also we call an public event (OnClickedEvent) that can be used to listen to the button click even if the
    /// button is disabled.
    /// </summary>
    [RequireComponent(typeof(Button), typeof(Image))]
    public class ToggleButton : MonoBehaviour
    {
        #region public attributes
        public Sprite activeBG;
        public Sprite desactiveBG;

        public Button button;
        public Image bgImage;
        public Text btnText;

        public Color activeTextColor;
        public Color desactiveTextColor;
        #endregion

        #region public properties
        public event Action OnClickedEvent;
        public event Action<int> OnClickedWithIdEvent;

        public bool interactable
        {
            set { button.interactable = value; }
            get { return button.interactable; }
        }

        public bool IsActive
        {
            // Assigning goes through SetToggleActive so the sprite and text colour always match
            // the stored state.
            set { SetToggleActive(value); }
            get { return isActive; }
        }

        public string text
        {
            set { if (btnText != null) btnText.text = value; }
            get { return (btnText != null) ? btnText.text : string.Empty; }
        }

        /// <summary>
        /// Defaults to 0 until set, so buttons left unset all report the same id.
        /// </summary>
        public int Id { get; set; }
        #endregion

        #region private attributes
        private bool isActive;
        #endregion

        #region private methods
        private void Awake()
        {
            // The listener is added once in Awake and never removed, so button must be assigned
            // before Awake runs or this throws.
            button.onClick.AddListener(OnClicked);
        }

        /// <summary>
        /// Plain listeners are called before id listeners, so code relying on both sees the bare
        /// click first.
        /// </summary>
        private void OnClicked()
        {
            // First call anyone who is listening to the simple button click
            if (OnClickedEvent != null)
                OnClickedEvent();

            // Then send the id of the button with the click, for example used to set the characteristic checkbox
            if (OnClickedWithIdEvent != null)
                OnClickedWithIdEvent(this.Id);
        }
        #endregion

        #region public methods
        /// <summary>
        /// Setting isActive does not raise either click event; only a real button click does.
        /// </summary>
        public void SetToggleActive(bool active)
        {
            isActive = active;
            // bgImage must be assigned or this throws, while btnText may be left empty.
            bgImage.sprite = (active) ? activeBG : desactiveBG;

            if (btnText != null)
                btnText.color = (active) ? activeTextColor : desactiveTextColor;
        }
        #endregion

        #region context menu methods
        /// <summary>
        /// Lets the state be previewed from the inspector context menu without running the scene.
        /// </summary>
        [ContextMenu("Activate")]
        private void Activate()
        {
            SetToggleActive(true);
        }

        [ContextMenu("Deactivate")]
        private void Deactivate()
        {
            SetToggleActive(false);
        }
        #endregion
    }
}
