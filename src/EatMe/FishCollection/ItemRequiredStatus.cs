/*
 * Tracks one required item by template id: the amount needed, the amount held (read live from
 * PlayerGameDataService) and the count held just before the latest increase. That earlier count
 * lets callers tell whether the requirement was already met before a gain. The constructor decodes
 * the template id, snapshots the current count and subscribes to the service's pre-update event.
 */
using Calleza.Enums;
using UnityEngine;
using EatMe.GameData;
using BranoVex.Util;

namespace EatMe.FishCollection
{
    public class ItemRequiredStatus
    {
        public const int START_RESOURCE_ITEM_ID = 1000;

        public readonly short TemplateId;
        public readonly short ItemId;
        public readonly int ItemRequiredAmount;
        public readonly Rarity ItemRarity;

        public ItemRequiredStatus(short templateId, int itemRequiredAmount)
        {
            TemplateId = templateId;
            ItemRequiredAmount = itemRequiredAmount;
            // The last decimal digit of the template id is the rarity and the rest is the item id,
            // e.g. 12345 gives rarity 5 and ItemId 1234.
            ItemRarity = (Rarity) (TemplateId % 10);
            ItemId = (short)Mathf.FloorToInt(TemplateId / 10f);
            ResetPrevItemCollectedCount();
            // The subscription keeps PrevItemCollectedCount following later gains for as long as
            // this object is hooked to the service.
            Singleton<PlayerGameDataService>.Instance.OnPlayerItemPreUpdate += OnPlayerItemPreUpdate;
        }

        public bool IsResource
        {
            // The comparison is strictly greater, so ItemId 1000 itself is not a resource.
            get { return ItemId > START_RESOURCE_ITEM_ID; }
        }

        public int ItemCollectedCount
        {
            get
            {
                return Singleton<PlayerGameDataService>.Instance.GetItemCount(TemplateId);
            }
        }

        public bool IsCollected
        {
            get
            {
                return Singleton<PlayerGameDataService>.Instance.EnoughItem(TemplateId, ItemRequiredAmount);
            }
        }

        public int PrevItemCollectedCount { get; private set; }
       
        public bool IsCollectedBefore
        {
            get { return PrevItemCollectedCount >= ItemRequiredAmount; }
        }

        public int FoodPoint { get; private set; }        

        public void ResetPrevItemCollectedCount()
        {
            PrevItemCollectedCount = ItemCollectedCount;
        }

        /// <summary>
        /// Reads ItemCollectedCount before the service stores newAmount, so it captures the old
        /// count. Holding 3 and going to 5 records 3. Equal or lower amounts leave the previous
        /// count unchanged.
        /// </summary>
        void OnPlayerItemPreUpdate(short itemId, short newAmount)
        {
            if (itemId == TemplateId && newAmount > ItemCollectedCount)
            {
                PrevItemCollectedCount = ItemCollectedCount;
            }
        }
    }
}
