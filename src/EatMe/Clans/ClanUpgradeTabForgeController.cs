/*
 * Runs the forge tab. It keeps one item controller per forge entry from the clan info, one
 * selected forge whose status and required donation items are shown, and a pool of donation-row
 * controllers that grows on demand and is reused across selections. Selection flows from the
 * scroll view's index event into OnSelectedForgeChanged, which moves the update listener to the
 * new forge and rebuilds the rows. Rows send item or gold donations for the selected forge to
 * ClansService, and a row's donation update asks the selected forge item to refresh. Entries may
 * arrive before the view loads, so LoadView attaches the items already collected.
 */
using EatMe.Util;
using Calleza.Enums;
using BranoVex.Util;
using System;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace EatMe.Clans
{
    public class ClanUpgradeTabForgeController : BasicController<ClanUpgradeTabForgeView>
    {
        private List<ClanForgeItemController> forgeItems;
        private ClanForgeItemController selectedForgeItem;
        private List<ClanDonateItemController> donationItems;

        /// <summary>
        /// Set once forge data has arrived and never cleared. LoadView replays it so a view created
        /// later drops its loading overlay.
        /// </summary>
        private bool IsReceivedForge = false;
        public override void Initialize()
        {
            forgeItems = new List<ClanForgeItemController>();
            donationItems = new List<ClanDonateItemController>();
            ClansService.Instance.clanInfo.OnClanForgeInfoEntry += OnClanForgeInfoEntry;
            ClansService.Instance.OnBatchOfForgeReceived += OnBatchOfForgeReceived;
        }

        private void OnBatchOfForgeReceived()
        {
            IsReceivedForge = true;
            if (View != null)
                View.ShowLoadingView(false);
        }

        internal override void LoadView()
        {
            base.LoadView();
            View.OnSelectedForgeChangedEvent += OnSelectedForgeChanged;
            View.OnScrollviewTweenCompletedEvent += OnScrollviewTweenCompleted;
            View.OnInertiaForceCompleteEvent += OnInertiaForceComplete;
            View.OnRepositionEvent += OnRepositioned;


            forgeItems.ForEach(forge =>
            {
                forge.LoadView();
                forge.SetParent(View.GetForgeGridView());
            });

            donationItems.ForEach(item =>
            {
                item.LoadView();
                item.SetParent(View.GetDonateView());
            });

            // Entries that arrived before the view existed were never selected, so the first forge
            // is selected once the view is available.
            if (selectedForgeItem == null && forgeItems.Count > 0)
                OnRequestSelectForgeItem(forgeItems[0]);

            if (IsReceivedForge)
                OnBatchOfForgeReceived();
        }

        internal override void UnloadView()
        {
            View.OnSelectedForgeChangedEvent -= OnSelectedForgeChanged;
            View.OnScrollviewTweenCompletedEvent -= OnScrollviewTweenCompleted;
            View.OnInertiaForceCompleteEvent -= OnInertiaForceComplete;
            View.OnRepositionEvent -= OnRepositioned;

            forgeItems.ForEach(forge =>
            {
                forge.UnloadView();
            });

            donationItems.ForEach(item =>
            {
                item.UnloadView();
            });

            base.UnloadView();
        }

        void OnInertiaForceComplete()
        {
            if (selectedForgeItem != null)
                OnRequestSelectForgeItem(selectedForgeItem);
        }

        private void OnForgeItemUpdated()
        {
            if (selectedForgeItem != null)
            {
                View.UpdateSelectedForge(selectedForgeItem.forgeInfo);

                var forgeInfo = selectedForgeItem.forgeInfo;
                // Loops over the larger of the needed count and the pool size. With 3 items needed
                // and 5 rows pooled, rows 0–2 are filled and rows 3–4 hidden. With 6 needed and 5
                // pooled, a sixth row is created through GetDonateItemController.
                var maxItemLength = Mathf.Max(forgeInfo.donateItems.Length, donationItems.Count);
                for (int i = 0; i < maxItemLength; i++)
                {
                    var isActive = i < forgeInfo.donateItems.Length;
                    var item = GetDonateItemController(i);
                    item.SetActive(isActive);
                    if (isActive)
                        item.SetDonationItem(forgeInfo.donateItems[i]);
                }
            }
        }

        void OnSelectedForgeChanged(int idx)
        {
            // Out-of-range indexes such as -1 are logged and leave the selection unchanged. The
            // old selection gets its mask back and loses the update listener; the new one has its
            // mask removed and is drawn at once.
            if (idx >= 0 && idx < forgeItems.Count)
            {
                if (selectedForgeItem != null)
                {
                    selectedForgeItem.OnForgeItemUpdateEvent -= OnForgeItemUpdated;
                    selectedForgeItem.SetMaskActive(true);
                }

                selectedForgeItem = forgeItems[idx];
                selectedForgeItem.OnForgeItemUpdateEvent += OnForgeItemUpdated;
                selectedForgeItem.SetMaskActive(false);
                OnForgeItemUpdated();
            }
            else
            {
                Debug.LogWarningFormat("OnSelectedBuffsChanged : {0} / {1} out of range", idx, forgeItems.Count);
            }
        }

        /// <summary>
        /// Returns the pooled controller at index, or creates one. Its only caller walks indexes
        /// upward from 0, so a new row is always created at index == Count, which keeps list
        /// positions aligned with donation items.
        /// </summary>
        private ClanDonateItemController GetDonateItemController(int index)
        {
            if (index < donationItems.Count)
                return donationItems[index];

            var item = new ClanDonateItemController();
            item.OnRequestDonateItemEvent += OnRequestDonateItem;
            item.OnRequestDonateGoldEvent += OnRequestDonateGold;
            item.OnDonationUpdated += OnUpdateSelectedForgeItem;

            // Without a view, the new row is only wired up and stored; LoadView loads and parents
            // it later.
            if (View != null)
            {
                item.Initialize();
                item.SetParent(View.GetDonateView());
            }

            donationItems.Add(item);
            return item;
        }

        private void OnUpdateSelectedForgeItem()
        {
            if (selectedForgeItem != null)
                selectedForgeItem.UpdateForgeItem();
        }

        private void OnRequestDonateItem(short itemId)
        {
            // Donations always target the selected forge's id. With no selection the request is
            // dropped and a warning is logged.
            if (selectedForgeItem != null)
                // Selected forge id
                ClansService.Instance.DonateItemForForge(selectedForgeItem.forgeInfo.forgeId, itemId);
            else
                Debug.LogWarning("=== OnRequestDonateItem | selectedForgeItem is NULL ! ");
        }

        private void OnRequestDonateGold(int gold)
        {
            if (selectedForgeItem != null)
                // Selected forge id
                ClansService.Instance.DonateGoldForForge(selectedForgeItem.forgeInfo.forgeId, gold);
            else
                Debug.LogWarning("=== OnRequestDonateGold | selectedForgeItem is NULL ! ");
        }

        /// <summary>
        /// A new forge starts masked like every unselected forge. It is selected at once only if
        /// nothing is selected yet and the view exists.
        /// </summary>
        void OnClanForgeInfoEntry(ClanForgeInfo info)
        {
            var item = new ClanForgeItemController();

            if (View != null)
            {
                item.Initialize();
                item.SetParent(View.GetForgeGridView());
            }

            item.SetForge(info);
            item.SetMaskActive(true);
            item.OnRequestSelectForgeItem += OnRequestSelectForgeItem;

            forgeItems.Add(item);

            if (selectedForgeItem == null && View != null)
            {
                OnRequestSelectForgeItem(item);
            }
        }

        void OnRequestSelectForgeItem(ClanForgeItemController forge)
        {
            // An item not in the list gives -1, which OnSelectedForgeChanged rejects as out of
            // range if it comes back as a selection.
            var index = forgeItems.IndexOf(forge);
            View.SelectForgeItem(index);
        }

        private void OnScrollviewTweenCompleted()
        {
        }

        /// <summary>
        /// After the circular layout repositions, each forge item recomputes its visibility.
        /// </summary>
        private void OnRepositioned()
        {
            forgeItems.ForEach(forge => forge.UpdateVisible());
        }
    }
}
