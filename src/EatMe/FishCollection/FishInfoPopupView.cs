/*
 * Grid view of the statistics popup. Awake wires the close button and sets the localized header,
 * and closing is reported through OnRequestCloseEvent. Each FishStatisticsItem passed to
 * DisplayFishInfoView fills one FishInfoItemView.
 */
using BranoVex.Util;
using SmartLocalization;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.FishCollection
{
    public class FishInfoPopupView : GridView<FishInfoItemView, FishStatisticsItem>, IView
    {
        public event Action OnRequestCloseEvent;

        public Text header;
        public Button closeBtn;

        protected override void Awake()
        {
            base.Awake();
            closeBtn.onClick.AddListener(OnRequestClose);
            
            header.text = LanguageManager.Instance.GetTextValue("Statistics");
        }

        private void OnRequestClose()
        {
            if (OnRequestCloseEvent != null)
                OnRequestCloseEvent();
        }

        public void DisplayFishInfoView(FishStatisticsItem[] datas)
        {
            UpdateGrid(datas);
        }

        /// <summary>
        /// Overrides the GridView hook so each row takes its name and value from its data item.
        /// </summary>
        protected override void UpdateItem(FishInfoItemView item, FishStatisticsItem data)
        {
            item.SetItemInfo(data);
        }
    }
}
