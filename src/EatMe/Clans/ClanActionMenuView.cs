/*
 * Pop-up menu for a clan member with profile, kick and transfer-leadership buttons, shown and
 * hidden through its CanvasGroup instead of deactivation. Refresh enables the leader-only buttons
 * from ClansService. Every button, including the outer click-catcher, hides the menu before
 * invoking its Action. SetPosition places the content at a point and moves the pointer the
 * opposite way, flipping upward when the content would pass the reference height. Start must run
 * before SetPosition, because it looks up the CanvasScaler.
 */
using UnityEngine;
using UnityEngine.UI;
using BranoVex.Util;
using System;

namespace EatMe.Clans
{
    /// <summary>
    /// Clan action menu view.
    /// </summary>
    public class ClanActionMenuView : MonoBehaviour, IView
    {
        #region member variables

        /// <summary>
        /// Found among the parents in Start and used only by SetPosition.
        /// </summary>
        CanvasScaler canvasScaler;
        [SerializeField]
        CanvasGroup canvasGroup;
        [SerializeField]
        Transform content;
        /// <summary>
        /// Clicking outside the menu closes it.
        /// </summary>
        [SerializeField]
        Button outer;
        [SerializeField]
        Transform pointer;
        [SerializeField]
        Button profileButton;
        [SerializeField]
        Button kickButton;
        [SerializeField]
        Button transferLeadershipButton;

        #endregion

        #region public methods

        /// <summary>
        /// Public Action fields; each runs after Hide has already hidden the menu.
        /// </summary>
        public Action OuterClicked;
        public Action ProfileButtonClicked;
        public Action KickButtonClicked;
        public Action TransferLeadershipButtonClicked;

        public ClanActionMenuView()
        {

        }

        #endregion

        #region private methods

        void Start()
        {
            canvasScaler = transform.GetComponentInParent<CanvasScaler>();
            outer.onClick.AddListener(OnOuterClicked);
            profileButton.onClick.AddListener(OnProfileButtonClicked);
            kickButton.onClick.AddListener(OnKickButtonClicked);
            transferLeadershipButton.onClick.AddListener(OnTransferLeadershipButtonClicked);
        }

        #endregion

        #region protected methods

        public void Refresh()
        {
            bool isPlayerLeader = Singleton<ClansService>.Instance.clanInfo.IsLeader;
            profileButton.interactable = true; // needed to enable scrolling its parent - enabled at any time
            // Non-leaders see kick and transfer disabled.
            kickButton.interactable = isPlayerLeader;
            transferLeadershipButton.interactable = isPlayerLeader;
        }

        protected virtual void OnOuterClicked()
        {
            Hide();

            if (OuterClicked != null)
                OuterClicked();
        }

        protected virtual void OnProfileButtonClicked()
        {
            Hide();

            if (ProfileButtonClicked != null)
                ProfileButtonClicked();
        }

        protected virtual void OnKickButtonClicked()
        {
            Hide();

            if (KickButtonClicked != null)
                KickButtonClicked();
        }

        protected virtual void OnTransferLeadershipButtonClicked()
        {
            Hide();

            if (TransferLeadershipButtonClicked != null)
                TransferLeadershipButtonClicked();
        }

        #endregion

        #region public methods

        public void Show()
        {
            // Moving to the last sibling draws the menu above its siblings.
            transform.SetAsLastSibling();
            canvasGroup.alpha = 1f;
            canvasGroup.interactable = true;
            canvasGroup.blocksRaycasts = true;
        }

        public void Hide()
        {
            canvasGroup.alpha = 0f;
            canvasGroup.interactable = false;
            // With raycasts no longer blocked, clicks pass through the hidden menu.
            canvasGroup.blocksRaycasts = false;
        }

        public void SetPosition(Vector2 value)
        {
            // Width-to-height aspect ratio, e.g. 1920x1080 gives about 1.78.
            float canvasWidth = Screen.width * 1f/Screen.height;

            Vector2 referenceResolution = Vector2.zero;
            // Width derived from the reference height times the aspect, e.g. 1080 * 1.78 is about
            // 1920.
            referenceResolution.x = canvasScaler.referenceResolution.y * canvasWidth;
            referenceResolution.y = canvasScaler.referenceResolution.y;

            float contentWidth = (content as RectTransform).sizeDelta.x;
            float contentHeight = (content as RectTransform).sizeDelta.y;
            // Flips when the downward distance plus the content height, minus a 30 margin, exceeds
            // the reference height. For example, value.y -900 and height 400 give 1270 > 1080.
            bool canRotate = -value.y + contentHeight - 30f > referenceResolution.y;
            Vector2 rotate = Vector2.zero;
            if (canRotate)
            {
                // Both branches shift content left by the pointer's x; the pointer then receives
                // -rotate.x, the same x it had.
                rotate.x = -(pointer as RectTransform).anchoredPosition.x;
                // In the flip case, value.y -900 gives content y -900 + 370 = -530; otherwise it
                // is -870.
                rotate.y = contentHeight - 30f;
            }
            else
            {
                rotate.x = -(pointer as RectTransform).anchoredPosition.x;
                rotate.y = 30f;
            }

            (content as RectTransform).anchoredPosition = value + rotate;
            (pointer as RectTransform).anchoredPosition = -rotate;
        }

        #endregion
    }
}
