/*
 * Drives the share frame on the results screen. Tapping the frame animates it from its hidden pose
 * to its shown pose, then reveals the share and close buttons; closing reverses this. Two flags
 * track the state, so taps are ignored during the hide animation, and a block image takes input
 * while the panel is open. Video and image share clicks are forwarded as events. On WebGL the
 * object deactivates itself instead of doing anything.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using SmartLocalization;

namespace EatMe.GameOver
{
    public class SharePanelView : MonoBehaviour
    {
        /// <summary>
        /// Serializable pose of the frame, set in the inspector, with anchors, anchored position,
        /// rotation and scale.
        /// </summary>
        [Serializable]
        public struct RectTransformData
        {
            public Vector2 anchorMin;
            public Vector2 anchorMax;
            public Vector3 anchoredPosition3D;
            public Vector3 localEulerAngles;
            public Vector3 localScale;
        }

        public RectTransformData hideTransform;
        public RectTransformData showTransform;
        public Button frameBtn;

        public GameObject buttonPanel; //operate active property.
        public Button shareVideoBtn;
        public Button shareImageBtn;
        public Button closeBtn;

        public Text shareVideoText;
        public Text shareImageText;
        public Text shareText;

        public RawImage shareImage;
        public Image block;
        public AspectRatioFitter ratioFitter;

        private RectTransform frameRectTransform;

        public event Action OnShareVideoClickedEvent;
        public event Action OnShareImageClickedEvent;

        /// <summary>
        /// isShowingShareInfo stays true from opening until the hide animation finishes, while
        /// isHidingShareInfo is true only during that hide animation.
        /// </summary>
        private bool isShowingShareInfo;
        private bool isHidingShareInfo;

        public bool IsShowingSharePopup
        {
            get { return isShowingShareInfo; }
        }

        void Awake()
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                gameObject.SetActive(false);
                return;
            }

            frameRectTransform = frameBtn.transform as RectTransform;

            frameBtn.onClick.AddListener(OnRequestShowShareInfo);
            closeBtn.onClick.AddListener(OnRequestCloseShareInfo);
            shareVideoBtn.onClick.AddListener(OnShareVideoClicked);
            shareImageBtn.onClick.AddListener(OnShareImageClicked);

            shareVideoText.text = LanguageManager.Instance.GetTextValue("Button_ShareVideo");
            shareImageText.text = LanguageManager.Instance.GetTextValue("Button_ShareImage");
            shareText.text = LanguageManager.Instance.GetTextValue("Share").ToUpper();

            // Matches the share image to the screen shape; a 1920x1080 screen gives about 1.777,
            // and the float cast avoids integer division giving 1.
            ratioFitter.aspectRatio = (float)Screen.width / Screen.height;

            BlockEnable(false);
            UpdateSubButtonVisible(false);

            // Snaps the frame to the hidden pose without animation, so it starts collapsed.
            ChangeAnchor(hideTransform);
            frameRectTransform.anchoredPosition3D = hideTransform.anchoredPosition3D;
            frameBtn.transform.localEulerAngles = hideTransform.localEulerAngles;
            frameBtn.transform.localScale = hideTransform.localScale;
        }

        private void OnRequestShowShareInfo()
        {
            // Taps are also ignored while hiding, because isShowingShareInfo is cleared only when
            // the hide animation completes.
            if (!isShowingShareInfo)
            {
                isShowingShareInfo = true;
                BlockEnable(true);
                Move(showTransform);
            }
        }

        private void OnRequestCloseShareInfo()
        {
            if (isShowingShareInfo)
            {
                // The block and the sub-buttons are removed at once, while both flags are reset
                // later in OnMoveCompleted.
                isHidingShareInfo = true;
                Move(hideTransform);
                BlockEnable(false);
                UpdateSubButtonVisible(false);
            }
        }

        void BlockEnable(bool enable)
        {
            block.enabled = enable;
            block.raycastTarget = enable;
        }

        void ChangeAnchor(RectTransformData data)
        {
            // The local position is restored after the anchors change, so the frame stays where it
            // is and the tween starts from its current spot.
            Vector3 tempPosition = frameBtn.transform.localPosition;

            frameRectTransform.anchorMin = data.anchorMin;
            frameRectTransform.anchorMax = data.anchorMax;
            frameBtn.transform.localPosition = tempPosition;
        }

        void OnMoveCompleted()
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                gameObject.SetActive(false);
                return;
            }

            // A finished hide resets both flags, and a finished show reveals the share buttons.
            if (isHidingShareInfo)
            {
                isHidingShareInfo = false;
                isShowingShareInfo = false;
            }
            else
            {
                UpdateSubButtonVisible(true);
            }
        }

        void Move(RectTransformData data)
        {
            ChangeAnchor(data);

            // Only the move tween reports completion, so OnMoveCompleted runs once per Move; the
            // scale and rotation tweens run alongside without a callback.
            iTween.MoveTo(frameBtn.gameObject, iTween.Hash("islocal", true, "position", data.anchoredPosition3D, "oncomplete", (Action)OnMoveCompleted));
            iTween.ScaleTo(frameBtn.gameObject, iTween.Hash("scale", data.localScale));
            iTween.RotateTo(frameBtn.gameObject, iTween.Hash("rotation", data.localEulerAngles));
        }

        void OnShareVideoClicked()
        {
            if (OnShareVideoClickedEvent != null)
                OnShareVideoClickedEvent();
        }

        void OnShareImageClicked()
        {
            if (OnShareImageClickedEvent != null)
                OnShareImageClickedEvent();
        }

        void UpdateSubButtonVisible(bool isVisible)
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                gameObject.SetActive(false);
                return;
            }

            buttonPanel.SetActive(isVisible);
            closeBtn.gameObject.SetActive(isVisible);
            // The Share label and the button panel are shown alternately, never together.
            shareText.gameObject.SetActive(!isVisible);
        }

        public void UpdateImage(Texture2D tex)
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                gameObject.SetActive(false);
                return;
            }

            shareImage.texture = tex;
        }

        public void UpdateShareButton(bool isVideoReady)
        {
            if (Application.platform == RuntimePlatform.WebGLPlayer)
            {
                gameObject.SetActive(false);
                return;
            }

            shareVideoBtn.gameObject.SetActive(isVideoReady);
        }

        /// <summary>
        /// The back button closes the panel through the same path as the close button and does
        /// nothing if the panel is not open.
        /// </summary>
        public void OnAndroidBackClicked()
        {
            OnRequestCloseShareInfo();
        }
    }
}
