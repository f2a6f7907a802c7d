/*
 * Runs the buffs tab: one item controller per buff entry reported by the clan info, one selected
 * buff whose details fill the tab view, and a donate action for that buff. Entries can arrive
 * before or after the view exists, so items are kept in a list and attached to the circular layout
 * when the view loads. The selected index comes from the scroll view. Selecting moves the update
 * listener from the previous buff's info to the new one. A received-batch flag lets a later
 * LoadView hide the loading overlay.
 */
using EatMe.GameData;
using EatMe.Util;
using BranoVex.Util;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EatMe.Clans
{
    public class ClanUpgradeTabBuffsController : BasicController<ClanUpgradeTabBuffsView>
    {
        private List<ClanBuffsItemController> buffsItem;
        private ClanBuffsItemController selectedBuff;
        /// <summary>
        /// Set when the service reports a batch of buffs and never cleared, so views loaded later
        /// skip the loading state.
        /// </summary>
        private bool IsBuffsReceived = false;

        public override void Initialize()
        {
            buffsItem = new List<ClanBuffsItemController>();

            ClansService.Instance.clanInfo.OnClanBuffsInfoEntry += OnClanBuffsInfoEntry;

            // Coin changes also refresh the details, because the view colours the donate price by
            // whether the player can afford it.
            PlayerGameDataService.Instance.OnPlayerCoinUpdated += OnBuffsUpdated;
            ClansService.Instance.OnBatchOfBuffsReceived += OnBatchOfBuffsReceived;
        }

        private void OnBatchOfBuffsReceived()
        {
            IsBuffsReceived = true;
            if (View != null)
                View.ShowLoadingView(false);
        }

        internal override void LoadView()
        {
            base.LoadView();
            View.OnInertiaForceCompleteEvent += OnInertiaForceComplete;
            View.OnScrollviewTweenCompletedEvent += OnScrollviewTweenCompleted;
            View.OnSelectedBuffsChangedEvent += OnSelectedBuffsChanged;
            View.OnDonateClickedEvent += OnDonateClicked;
            View.GetBuffsLayoutGroup().OnRepositionEvent += OnRepositioned;

            buffsItem.ForEach(item =>
            {
                item.LoadView();
                item.SetParent(View.GetBuffsLayoutGroup().transform);
            });

            // Replays the batch handler so a view created after the batch arrived does not keep
            // its loading overlay.
            if (IsBuffsReceived)
                OnBatchOfBuffsReceived();
        }

        internal override void UnloadView()
        {
            View.OnInertiaForceCompleteEvent -= OnInertiaForceComplete;
            View.OnScrollviewTweenCompletedEvent -= OnScrollviewTweenCompleted;
            View.OnSelectedBuffsChangedEvent -= OnSelectedBuffsChanged;
            View.OnDonateClickedEvent -= OnDonateClicked;
            View.GetBuffsLayoutGroup().OnRepositionEvent -= OnRepositioned;

            buffsItem.ForEach(item =>
            {
                item.UnloadView();
            });
            base.UnloadView();
        }

        /// <summary>
        /// When scroll inertia ends, the current buff is passed back to OnRequestSelectItem so the
        /// view selects it again.
        /// </summary>
        void OnInertiaForceComplete()
        {
            if (selectedBuff != null)
                OnRequestSelectItem(selectedBuff);
        }

        private void OnDonateClicked()
        {
            // If the player lacks the coins, the not-enough-currency popup opens and no donation
            // request is sent.
            if (selectedBuff.Info.HasEnoughCoinToDonate)
            {
                ClansService.Instance.DonateGoldForBuff(selectedBuff.Info.buffId, selectedBuff.Info.DonateAmount);
                return;
            }

            PopupController<NotEnoughCurrencyPopupController>.Instance.ShowNotEnoughPopup(CurrencyType.COIN, BranoVex.InAppPurchase.AcquireItemSource.TOP_BAR_COINS);
        }

        void OnClanBuffsInfoEntry(ClanBuffsInfo info)
        {
            var item = new ClanBuffsItemController();
            item.SetBuffs(info);

            item.OnRequestSelectItemEvent += OnRequestSelectItem;

            // Items created while the view exists are initialized and parented at once; otherwise
            // LoadView does this later.
            if (View != null)
            {
                item.Initialize();
                item.SetParent(View.GetBuffsLayoutGroup().transform);
                item.SetFlowActive(false);
            }

            buffsItem.Add(item);

            if (selectedBuff == null)
            {
                // The first entry to arrive becomes the selection. Index 0 is valid here because
                // the item was just added.
                OnSelectedBuffsChanged(0);
            }
        }

        void OnRepositioned()
        {
            buffsItem.ForEach(buff => buff.UpdateVisible());
        }

        private void OnScrollviewTweenCompleted()
        {
        }

        /// <summary>
        /// Moves the OnBuffsUpdated listener and the flow highlight from the old buff to
        /// buffsItem[idx]. There is no range check here, so idx must be a valid index.
        /// </summary>
        private void OnSelectedBuffsChanged(int idx)
        {
            if (selectedBuff != null)
            {
                selectedBuff.Info.OnBuffsUpdated -= OnBuffsUpdated;
                selectedBuff.SetFlowActive(false);
            }

            selectedBuff = buffsItem[idx];
            selectedBuff.Info.OnBuffsUpdated += OnBuffsUpdated;
            selectedBuff.SetFlowActive(true);

            if (View != null)
                View.UpdateBuffsInfo(selectedBuff.Info);
        }

        private void OnBuffsUpdated()
        {
            if (View != null && selectedBuff != null)
                View.UpdateBuffsInfo(selectedBuff.Info);
        }


        /// <summary>
        /// Maps an item back to its index so the scroll view can select it. Items not in the list
        /// (IndexOf gives -1) are ignored, and nothing happens without a view.
        /// </summary>
        private void OnRequestSelectItem(ClanBuffsItemController buff)
        {
            if (View != null)
            {
                var idx = buffsItem.IndexOf(buff);
                if (idx >= 0)
                    View.SelectItem(idx);
            }
        }
    }
}
