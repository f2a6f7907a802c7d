/*
 * Presents the forge tab. It relays the forge scroll view's selection, tween and inertia events
 * and the circular grid's reposition event to the controller, and shows a forge's donate and
 * locked panels according to its status. It starts in the loading state from Awake, with the
 * scroll view disabled until ShowLoadingView(false) is called. The grid and donate panel
 * transforms are exposed so the controller can parent forge items and donation rows.
 */
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Clans
{
    public class ClanUpgradeTabForgeView : BasicView
    {
        public ClanForgeScrollview forgeScrollview;
        public CircleLayoutGroup forgeGrid;

        public CanvasGroup donateView;
        public CanvasGroup lockedView;
        public CanvasGroup loadingView;

        public Text lockedText;
        public Color32 unlockRichTextColor;

        public event Action OnScrollviewTweenCompletedEvent;
        public event Action<int> OnSelectedForgeChangedEvent;

        public event Action OnInertiaForceCompleteEvent;

        public event Action OnRepositionEvent;

        private int currentIdx;

        private const string FORGE_LOCKED_KEY_FORMAT = "ClanItemUnlockRequireLevel";
        private const string UNLOCK_KEY = "Unlock";
        private const string FORGE_LOCKED_FORMAT = "<color={0}>{1}</color> {2}";

        private void Awake()
        {
            forgeScrollview.OnScrollviewTweenCompleted += OnScrollviewTweenCompleted;
            forgeScrollview.OnSelectedForgeChanged += OnSelectedForgeChanged;
            forgeScrollview.OnInertiaForceCompleteEvent += OnInertiaForceComplete;
            forgeGrid.OnRepositionEvent += OnReposition;
            // Loading stays on until forge data arrives and the controller turns it off.
            ShowLoadingView(true);
        }

        private void OnReposition()
        {
            if (OnRepositionEvent != null)
                OnRepositionEvent.Invoke();
        }

        void OnInertiaForceComplete()
        {
            if (OnInertiaForceCompleteEvent != null)
                OnInertiaForceCompleteEvent.Invoke();
        }

        private void OnScrollviewTweenCompleted()
        {
            if (OnScrollviewTweenCompletedEvent != null)
                OnScrollviewTweenCompletedEvent.Invoke();
        }

        private void OnSelectedForgeChanged(int idx)
        {
            if (OnSelectedForgeChangedEvent != null)
                OnSelectedForgeChangedEvent.Invoke(idx);
        }

        public void UpdateSelectedForge(ClanForgeInfo info)
        {
            // The donate panel stays visible for every status except COMPLETED, so a LOCKED forge
            // shows both the donate and the locked panels.
            SetCanvasGroupActive(donateView, !(info.status == ClanItemForgeStatus.COMPLETED));

            SetCanvasGroupActive(lockedView, info.status == ClanItemForgeStatus.LOCKED);
            // Built whatever the status: the localized "Unlock" word in the configured colour,
            // followed by the localized requirement string formatted with requiredClanLevel.
            lockedText.text = string.Format(FORGE_LOCKED_FORMAT, StringUtil.ColorToHex(unlockRichTextColor), GetLocalization(UNLOCK_KEY), string.Format(GetLocalization(FORGE_LOCKED_KEY_FORMAT), info.requiredClanLevel));
        }

        public Transform GetForgeGridView()
        {
            return forgeGrid.transform;
        }

        public Transform GetDonateView()
        {
            return donateView.transform;
        }

        public void SelectForgeItem(int idx)
        {
            forgeScrollview.SelectItem(idx);
        }

        /// <summary>
        /// The loading overlay and the scroll view take turns: showing the overlay disables
        /// scrolling, and hiding it enables scrolling.
        /// </summary>
        public void ShowLoadingView(bool flag)
        {
            SetCanvasGroupActive(loadingView, flag);
            forgeScrollview.SetActive(!flag);
        }
    }
}
