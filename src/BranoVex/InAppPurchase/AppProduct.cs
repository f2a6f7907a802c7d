/*
 * Holds one in-app purchase offer as the store shows it. InitProduct copies a
 * PurchaseConfigPacketData into the fields, and SetSaleData later adds a SalePacketData on top.
 * The read-only properties derive everything else from that shared state: the sticker kind and
 * sprite, the icon, the chip amount after both count multipliers, whether a sale is running, and
 * the cost after the sale multiplier. SetSaleData must run after InitProduct. It prices from
 * PriceValue, and a later InitProduct would overwrite PriceToDisplay again.
 */
using UnityEngine;
using System;
using Calleza.Packets;
using BranoVex.Util;
using Calleza.Enums;

namespace BranoVex.InAppPurchase
{
    [Serializable]
    public class AppProduct
    {
        public string productId;
        public string NameForDisplay;
        public int Count;
        public float CountMod;
        public ProductType ProductType;
        public bool IsHot;
        public int ItemId;
        public bool BestValue;
        public sbyte DisplayOrder;
        public string Currency;
        public MarketType MarketType;

        public string PriceToDisplay;
        public float PriceValue;

        public bool isAvailOnSalesOnly;

        /// <summary>
        /// Both sale multipliers start at 1, so Amount and Cost equal the base values until
        /// SetSaleData runs.
        /// </summary>
        public float SaleCountMod = 1.0f;
        public float SaleCostMod = 1.0f;
        public DateTime SaleEndTime;
        /// <summary>
        /// Zero means no sale has been applied, because IsOnSale requires a positive id.
        /// </summary>
        public long SaleId = 0;

        public short ExtraVal1;
        public short ExtraVal2;

        public sbyte ImageId;

		/// <summary>
		/// Only the id is set here, and every other field keeps its default until InitProduct.
		/// </summary>
		public AppProduct(string id) {
			productId = id;
		}

        public IAPStickerType StickerType
        {
            get
            {
                // IsHot wins over BestValue, so a product flagged with both gets HOT, and one with
                // neither gets DEFAULT.
                return IsHot ? IAPStickerType.HOT : BestValue ? IAPStickerType.BEST : IAPStickerType.DEFAULT;
            }
        }

        public Sprite Sticker
        {
            get
            {
                // The sprite is looked up on every read through the popup controller's shared
                // instance, so that controller must be available whenever this property is
                // accessed.
                return PopupController<ControllerPopupIAP>.Instance.GetSticker(StickerType);
            }
        }

        public Sprite Icon
        {
            get
            {
                return PopupController<ControllerPopupIAP>.Instance.GetIcon(productId);
            }
        }

        /// <summary>
        /// Amount of chips that player will get by buying this product with bonuses and sales
        /// </summary>
        public int Amount
        {
            get
            {
                // Example: Count 100, CountMod 1.5 and SaleCountMod 2 give 300. The product is
                // floored, so 100 × 1.25 × 1.1 = 137.5 gives 137.
                return Mathf.FloorToInt(Count * CountMod * SaleCountMod);
            }
        }

        public bool IsOnSale
        {
            get
            {
                // Both conditions are needed. SaleId stays 0 until SetSaleData runs, and the end
                // time is compared against the same local clock that SetSaleData used.
                return SaleId > 0 && DateTime.Now < SaleEndTime;
            }
        }

        /// <summary>
        /// Amount to pay for this product with sales
        /// </summary>
        public float Cost
        {
            get
            {
                // Example: PriceValue 10 and SaleCostMod 0.5 give 5. With no sale the multiplier
                // stays 1.
                return PriceValue * SaleCostMod;
            }
        }

        public void InitProduct(PurchaseConfigPacketData purchasePacket)
        {
            productId = purchasePacket.productId;
            NameForDisplay = purchasePacket.name;
            Count = purchasePacket.count;
            CountMod = purchasePacket.countMod;
            ProductType = purchasePacket.productType;
            // The packet's addsVipBadge flag drives the HOT sticker.
            IsHot = purchasePacket.addsVipBadge;
            BestValue = purchasePacket.bestSeller;
            DisplayOrder = purchasePacket.displayOrder;
            PriceToDisplay = purchasePacket.priceToDisplay;
            Currency = purchasePacket.currency;
            MarketType = purchasePacket.marketType;

            // ItemId depends on the product type. SKIN combines the extra values as ExtraVal1 × 8
            // + ExtraVal2 (3 and 5 give 29), and FISH as ExtraVal1 × 10 + ExtraVal2 (3 and 5 give
            // 35). CHEST takes ExtraVal1 alone, and any other type falls back to the image id.
            ItemId = ProductType == ProductType.SKIN ? (purchasePacket.productExtraVal * 8 + purchasePacket.productExtraVal2) :
                (ProductType == ProductType.FISH ? (purchasePacket.productExtraVal * 10 + purchasePacket.productExtraVal2) :
                (ProductType == ProductType.CHEST ? purchasePacket.productExtraVal : purchasePacket.imageId));

            PriceValue = purchasePacket.priceValue;

            ExtraVal1 = purchasePacket.productExtraVal;
            ExtraVal2 = purchasePacket.productExtraVal2;

            isAvailOnSalesOnly = purchasePacket.isAvailOnSalesOnly;
            ImageId = purchasePacket.imageId;
        }

        public void SetSaleData(SalePacketData saleData)
        {
            SaleCostMod = saleData.costMod;
            SaleCountMod = saleData.bonusMod;
            // The server sends a remaining duration, so the end is fixed against the local clock
            // at the moment this runs, and IsOnSale checks against that same clock.
            SaleEndTime = DateTime.Now.AddSeconds((double)saleData.timeToEndInSeconds);
            SaleId = saleData.saleId;

            // This replaces the store-formatted price with the bare discounted number, without the
            // currency, so 10 × 0.5 becomes "5". float.ToString follows the current culture.
            PriceToDisplay = (PriceValue * SaleCostMod).ToString();
        }
    }
}
