/*
 * Keeps one forge's product, status and donations in sync with server packets. The constructor
 * creates an empty coin donation and ingredient list and hands the first packet to UpdateForge,
 * which reuses the existing ClanDonationInfo objects so their subscribers stay attached.
 * Per-donation changes come through UpdateGold and UpdateItem and reach listeners through each
 * donation's own events. Packet, status and equip changes raise OnForgeItemUpdated. Progress and
 * donateItems skip donations whose requiredCount is 0, and this is how removed ingredients are
 * left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EatMe.Scripts.Util;
using EatMe.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;

namespace EatMe.Clans
{
    /// <summary>
    /// Single Forge item, contains its product, status, gold donation and ingredient donations.
    /// </summary>
    public class ClanForgeInfo
    {
        public int forgeId;
        public ClanItemForgeType productType;
        public Int16 productId;
        public ClanItemForgeStatus status;
        public SByte requiredClanLevel;

        public ClanDonationInfo goldDonation;
        public int goldDonationStep;
        public List<ClanDonationInfo> ingredients;

        public event Action OnForgeItemUpdated;

        private const string FORGE_NAME_KEY_FORMAT = "ForgeName_{0}";

        /// <summary>
        /// Averages progress over active donations only: ingredients at 0.5 and 1.0 plus gold at
        /// 0.25 give 1.75 / 3 ≈ 0.58. Removed slots add 0 to the sum and are not counted.
        /// </summary>
        public float Progress =>  Mathf.Clamp01((ingredients.Sum(item => item.Progress) + goldDonation.Progress) / (ingredients.Count(item => item.requiredCount > 0) + (goldDonation.requiredCount > 0 ? 1 : 0)));
        public bool IsEquipped { get; private set; }

        public string ForgeNameKey
        {
            get
            {
                // Hats are named by product id; every other type is named by forge id.
                switch (productType)
                {
                    case ClanItemForgeType.HAT:
                        return string.Format("Hat_Name_{0}", productId);
                    default:
                        return string.Format(FORGE_NAME_KEY_FORMAT, forgeId);
                }
            }
        }

        public ClanDonationInfo[] donateItems
        {
            get
            {
                // Takes active ingredients only, with the gold donation first when it is required.
                // Take(2) then caps the result, so gold plus three ingredients yields gold and the
                // first ingredient.
                var donationItems = ingredients.Where(item => item.requiredCount > 0).ToList();

                if (goldDonation.requiredCount > 0)
                    donationItems.Insert(0, goldDonation);

                return donationItems.Take(2).ToArray();
            }
        }

        public Sprite Icon
        {
            get
            {
                // Only hats get an icon; every other product type returns null.
                var sprite = null as Sprite;
                switch (productType)
                {
                    case ClanItemForgeType.HAT:
                        sprite = BranoVex.Util.Singleton<ResourcesService>.Instance.GetHatSprite((int)productId);
                        break;
                    default:
                        break;
                }
                return sprite;
            }
        }

        public ClanForgeInfo(ClanForgePD packet)
        {
            ingredients = new List<ClanDonationInfo>();
            // The gold donation is created once and only refilled afterwards, so its subscribers
            // survive packet updates.
            goldDonation = new ClanDonationInfo() { productType = ProductType.CHIPS };
            UpdateForge(packet);
        }

        public void Equip()
        {
            IsEquipped = true;
            BoardcastUpdate();
        }

        public void Unequip()
        {
            IsEquipped = false;
            BoardcastUpdate();
        }

        public void UpdateForge(ClanForgePD packet)
        {
            forgeId = packet.forgeId;
            productType = packet.productType;
            productId = packet.productId;

            status = packet.status;
            goldDonationStep = packet.goldDonationStep;
            requiredClanLevel = packet.requiredClanLevel;

            // Each coin donation is requiredGold split into goldDonationStep parts; 1000 over 4
            // steps gives 250, and a step of 0 gives 0.
            goldDonation.SetDonationInfo(packet.donatedGold, packet.requiredGold, packet.goldDonationStep > 0 ? packet.requiredGold / packet.goldDonationStep : 0);

            // Walks the longer of the two lists. Slots with packet data are refilled or appended,
            // and leftover slots are emptied with RemoveItem rather than deleted; 2 packet entries
            // against 3 stored slots empties the third.
            for (int i = 0, count = Mathf.Max(packet.ingredients.Length, ingredients.Count); i < count; i++)
            {
                var hasPacketInfo = i < packet.ingredients.Length;
                if (hasPacketInfo)
                {
                    if (i < ingredients.Count)
                    {
                        ingredients[i].SetDonationInfo(packet.ingredients[i]);
                    }
                    else
                    {
                        ingredients.Add(new ClanDonationInfo(packet.ingredients[i]));
                    }
                }
                else
                {
                    ingredients[i].RemoveItem();
                }
            }

            BoardcastUpdate();
        }

        /// <summary>
        /// Reaches listeners through the gold donation's own update event, not through
        /// OnForgeItemUpdated.
        /// </summary>
        public void UpdateGold(int newDonatedGold)
        {
            goldDonation.UpdateDonatedCount(newDonatedGold);
        }

        public void UpdateItem(Int16 itemId, int itemCount)
        {
            // Updates the first ingredient with a matching templateId; an unknown id is ignored.
            var item = ingredients.FirstOrDefault(obj => obj.templateId == itemId);
            if (item != null) item.UpdateDonatedCount(itemCount);
        }

        public void UpdateForgeStatus(ClanItemForgeStatus status)
        {
            this.status = status;
            BoardcastUpdate();
        }

        private void BoardcastUpdate()
        {
            OnForgeItemUpdated?.Invoke();
        }
    }
}
