/*
 * Shows received gift boxes in a horizontal grid and has the player open them one at a time.
 * ShowPopup resets the counters and fills the grid. When the grid is built, OnUpdateGridCompleted
 * centres the first box without opening it. Each click slides the grid so the next box is centred
 * and opens it. The box's open-animation callback then advances currentIdx. Once every box has
 * been opened, the next click asks the popup to close.
 */
using Assets.EatMe.Scripts.FriendList;
using EatMe.Tutorial;
using EatMe.UI;
using BranoVex.Util;
using System;
using System.Linq;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FriendList
{
    public class FriendGiftBoxPopupView : GridView<GiftBoxItemView, GiftBoxItemData>, IView
    {
        public event Action Clicked;
        public event Action OnRequestCloseEvent;
        public event Action OnPopupReadyEvent;

        public Text HeaderText;
        public Text TapToOpenMsgText;

        public Button PanelButton;
        public Button BackgroundButton;

        const string HEADER_KEY_FORMAT = "FriendGiftBoxHeader";
        const string TAP_TO_OPEN_KEY = "FriendGiftBoxTapToOpenMsg";
        const string TAP_TO_CONTINUE_KEY = "FriendGiftBoxTapToContinueMsg";

        GridLayoutGroup gridLayout;
        /// <summary>
        /// Index of the box to open next; it only advances when that box's open animation finishes.
        /// </summary>
        int currentIdx = 0;
        /// <summary>
        /// Non-null while the grid is sliding; clicks are ignored for advancing until the slide
        /// completes.
        /// </summary>
        iTween moveTween;
        int itemActiveCount = 0;

        protected override void Awake()
        {
            base.Awake();
            gridLayout = grid.GetComponent<GridLayoutGroup>();

            PanelButton.onClick.AddListener(OnClicked);
            BackgroundButton.onClick.AddListener(OnClicked);
        }

        /// <summary>
        /// Advances only when no slide is running and no box is mid-opening, so rapid clicks cannot
        /// skip boxes; Clicked is still raised for every click.
        /// </summary>
        void OnClicked()
        {
            if (moveTween == null)
            {
                if (!list.Any(item => item.IsOpening))
                {
                    NextItem();
                }
            }

            if (Clicked != null) Clicked();
        }

        void OnRequestClosePopup()
        {
            if(OnRequestCloseEvent != null) OnRequestCloseEvent();
        }

        void NextItem()
        {
            // With 3 gifts, clicks open boxes 0, 1 and 2; after the third finishes opening,
            // currentIdx is 3 and the next click requests close.
            if (currentIdx < itemActiveCount)
            {
                UpdateTitle();
                UpdateMsg(string.Empty);
                UpdateGridPosition();
            }
            else
            {
                OnRequestClosePopup();
            }
        }

        void UpdateMsg(string key)
        {
            // An empty or null key is written as it is, which clears the text instead of looking
            // up a key.
            TapToOpenMsgText.text = string.IsNullOrEmpty(key) ? key : LanguageManager.Instance.GetTextValue(key);
        }

        void UpdateTitle()
        {
            // Shows a 1-based position, for example "2 of 3" style values (2, 3) when currentIdx
            // is 1.
            HeaderText.text = string.Format(LanguageManager.Instance.GetTextValue(HEADER_KEY_FORMAT), currentIdx + 1, itemActiveCount);
        }

        void OnMoveTweenCompleted()
        {
            list[currentIdx].Open();
            moveTween = null;
        }

        void OnOpenAnimationCompleted()
        {
            UpdateMsg(TAP_TO_CONTINUE_KEY);
            // Incrementing only here means the title and position used by the next click point at
            // the following box.
            currentIdx++;
        }
        
        void UpdateGridPosition(bool init = false)
        {
            // Computes the grid's local x that centres box currentIdx. With cell 100, spacing 20
            // and 3 boxes: w = 340, originalX = 120, and box 1 gives newX = 0.
            float w = gridLayout.cellSize.x * list.Count + gridLayout.spacing.x * (list.Count - 1);
            float originalX = (w / 2) - gridLayout.cellSize.x + (gridLayout.cellSize.x / 2);
            float newX = originalX - (currentIdx * (gridLayout.cellSize.x + gridLayout.spacing.x));

            // The first box and the initial layout snap into place without a tween; the initial
            // call only positions the grid, while a click on box 0 also opens it immediately.
            if (init || currentIdx == 0)
            {
                grid.transform.localPosition = new Vector3(newX,0);
                if (!init) OnMoveTweenCompleted();
            }
            else
            {
                moveTween = iTween.MoveTo(grid, iTween.Hash("x", newX, "islocal", true, "time", .5F, "oncomplete", (Action)OnMoveTweenCompleted));
            }
        }

        /// <summary>
        /// The grid is built from datas, and OnUpdateGridCompleted then finishes the setup and
        /// raises OnPopupReadyEvent.
        /// </summary>
        public void ShowPopup(GiftBoxItemData[] datas)
        {
            currentIdx = 0;
            itemActiveCount = datas.Length;

            UpdateTitle();
            UpdateMsg(TAP_TO_OPEN_KEY);

            UpdateGrid(datas);
        }

        protected override void OnUpdateGridCompleted()
        {
            UpdateGridPosition(true);
            if (OnPopupReadyEvent != null) OnPopupReadyEvent();
        }

        protected override void UpdateItem(GiftBoxItemView item, GiftBoxItemData data)
        {
            item.UpdateItem(data);
        }

        protected override void SetItemActive(GiftBoxItemView item, bool flag, int idx)
        {
            item.SetActive(flag);
        }

        protected override void RegisterEvents(GiftBoxItemView item)
        {
            item.OnOpenAnimationCompletedEvent += OnOpenAnimationCompleted;
        }
    }
}
