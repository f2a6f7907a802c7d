/*
 * Connects one ClanDonationInfo to its ClanDonateItemView. SetDonationItem subscribes to the
 * info's update, remove and init events and mirrors them onto the view, while LoadView and
 * UnloadView attach and detach the view's donate and icon clicks. A donate click raises the
 * donated count locally and then asks listeners, through OnRequestDonateItemEvent or
 * OnRequestDonateGoldEvent, to send the donation. The view may be unloaded while the info keeps
 * changing, so each info event handler checks View for null first.
 */
using System;
using EatMe.GameData;
using EatMe.Scripts.Util;
using EatMe.Tutorial;
using EatMe.UI.Bubble;
using EatMe.Util;
using BranoVex.InAppPurchase;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using Debug = UnityEngine.Debug;
using BranoVex;

namespace EatMe.Clans
{
    public class ClanDonateItemController : BasicController<ClanDonateItemView>
    {
        private ClanDonationInfo itemInfo;

        public event Action<short> OnRequestDonateItemEvent;
        public event Action<int> OnRequestDonateGoldEvent;
        public event Action OnDonationUpdated;

        /// <summary>
        /// True only until SetDonationItem has assigned an info; RemoveItem on the info does not
        /// clear it.
        /// </summary>
        public bool IsRemoved => itemInfo == null;
        private const string TOOLTIP_FORMAT = "Item_Tooltip_{0}_{1}";

        public override void Initialize()
        {
            base.Initialize();
        }

        internal override void LoadView()
        {
            base.LoadView();

            View.OnDonateClickedEvent += OnRequestDonateItem;
            View.HitboxClicked += OnTooltipRequested;
        }

        internal override void UnloadView()
        {
            View.OnDonateClickedEvent -= OnRequestDonateItem;
            View.HitboxClicked -= OnTooltipRequested;

            base.UnloadView();
        }

        private void OnRequestDonateItem()
        {
            // Nothing happens once the donation is full, or when an item donation lacks the item.
            // Only coin donations fall through to the not-enough-coins popup.
            if (itemInfo.donatedCount < itemInfo.requiredCount)
            {
                if (itemInfo.HasItem)
                {
                    // Counts the donation locally before the request event fires. Through
                    // OnItemUpdated this refreshes the view and raises OnDonationUpdated; with
                    // donatedCount 2 and donateAmount 1, the view shows 3 at once.
                    itemInfo.UpdateDonatedCount(itemInfo.donatedCount + itemInfo.donateAmount);

                    if (itemInfo.productType == ProductType.ITEM)
                    {
                        // Item donations identify the item by templateId; coin donations below
                        // send the amount instead.
                        OnRequestDonateItemEvent?.Invoke(itemInfo.templateId);
                    }
                    else
                    {
                        OnRequestDonateGoldEvent?.Invoke(itemInfo.donateAmount);
                    }
                }
                else if (itemInfo.productType == ProductType.CHIPS)
                {
                    PopupController<NotEnoughCurrencyPopupController>.Instance.ShowNotEnoughPopup(CurrencyType.COIN,AcquireItemSource.TOP_BAR_COINS);
                }
            }
        }

        public void OnTooltipRequested()
        {
            // Coin donations have no item tooltip.
            if (itemInfo.productType == ProductType.CHIPS)
            {
                return;
            }

            Debug.LogFormat("Sender: {0}, Item ID: {1}", View.transform, itemInfo.templateId);

            // idLength is 4, the digit count of 1000, so templateId 10013 splits into itemID 1001
            // and rank 3. The rank part parses only when templateId has at least five digits.
            int idLength = 1000.ToString().Length;
            int itemID = int.Parse(itemInfo.templateId.ToString().Substring(0, idLength));
            int itemRank = int.Parse(itemInfo.templateId.ToString().Substring(idLength));

            var bubbleConfig = new BubbleMsgViewData();
            bubbleConfig.PointingTarget = View.iconImage.transform;
            bubbleConfig.FlipX = false;
            bubbleConfig.FlipY = false;

            var itemTooltip = SmartLocalization.LanguageManager.Instance.GetTextValue(string.Format(TOOLTIP_FORMAT, itemID, itemRank));
            Singleton<TooltipService>.Instance.ShowTooltip(new LobbyTutorialAction(bubbleConfig, itemTooltip));        
        }

        private void OnItemUpdated()
        {
            if (View != null)
            {
                View.SetDonationItem(itemInfo);
            }

            OnDonationUpdated?.Invoke();
        }

        private void OnItemRemoved()
        {
            if (View != null)
            {
                View.SetActive(false);
            }
        }

        private void OnItemInited()
        {
            if (View != null)
            {
                View.SetActive(true);
            }
        }

        public void SetDonationItem(ClanDonationInfo item)
        {
            // Detaches the previous info, so its later events no longer drive this controller.
            if (itemInfo != null)
            {
                itemInfo.OnItemUpdated -= OnItemUpdated;
                itemInfo.OnItemRemoved -= OnItemRemoved;
                itemInfo.OnItemInited -= OnItemInited;
                itemInfo = null;
            }

            itemInfo = item;

            itemInfo.OnItemUpdated += OnItemUpdated;
            itemInfo.OnItemRemoved += OnItemRemoved;
            itemInfo.OnItemInited += OnItemInited;

            // Pushes the new info to the view right away and notifies OnDonationUpdated listeners.
            OnItemUpdated();
        }
    }
}
