using System;
using EatMe.Util;
using UnityEngine;

namespace EatMe.Clans
{
    /// <summary>
    /// Drives one buffs carousel card from a ClanBuffsInfo, keeping the flow state so it can be
    /// reapplied when the view reloads.
    /// </summary>
    public class ClanBuffsItemController : BasicController<ClanBuffsItemView>
    {
        public ClanBuffsInfo Info { get; private set; }

        public event Action<ClanBuffsItemController> OnRequestSelectItemEvent;

        /// <summary>
        /// Kept apart from the view so the flag survives while no view is loaded.
        /// </summary>
        private bool flowActive = false;

        public override void Initialize()
        {
            base.Initialize();
        }

        internal override void LoadView()
        {
            base.LoadView();

            View.OnBuffsClickedEvent += OnBuffsClicked;

            // The view may load after SetBuffs and SetFlowActive; this replays the stored state.
            if (Info != null)
            {
                UpdateBuffsItem();
                SetFlowActive(flowActive);
            }
        }

        internal override void UnloadView()
        {
            View.OnBuffsClickedEvent -= OnBuffsClicked;

            base.UnloadView();
        }

        public void SetBuffs(ClanBuffsInfo info)
        {
            if (Info != null)
            {
                Info.OnBuffsUpdated -= UpdateBuffsItem;
            }

            Info = info;
            Info.OnBuffsUpdated += UpdateBuffsItem;

            UpdateBuffsItem();
        }

        /// <summary>
        /// The flow effect marks the selected card.
        /// </summary>
        public void SetFlowActive(bool flag)
        {
            flowActive = flag;
            if (View != null)
            {
                View.SetFlowActive(flag);
            }
        }

        public void UpdateVisible()
        {
            // Only cards with negative local z (the front half of the circle) are shown.
            if (View != null)
            {
                SetActive(View.LocalPosZ < 0f);
            }
        }

        private void UpdateBuffsItem()
        {
            if (View != null)
            {
                View.UpdateBuffs(Info);
            }
        }

        private void OnBuffsClicked()
        {
            OnRequestSelectItemEvent?.Invoke(this);
        }
    }
}
