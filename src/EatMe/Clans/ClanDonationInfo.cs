/*
 * Holds the state of one clan donation slot, either an item ingredient or a coin donation, and
 * reports changes through OnItemUpdated, OnItemInited and OnItemRemoved. Both constructors
 * subscribe to the player's item and coin updates and rebroadcast them as OnItemUpdated, so
 * listeners re-read HasItem when the player's stock changes. The SetDonationInfo overloads fill
 * the counts and raise an update followed by an init. RemoveItem zeroes the counts instead of
 * dropping the object.
 */
using System;
using EatMe.GameData;
using EatMe.Scripts.Util;
using EatMe.Util;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;
using BranoVex;

namespace EatMe.Clans
{
    public class ClanDonationInfo
    {
        public short templateId;
        public int donatedCount;
        public int requiredCount;
        public int donateAmount;
        public ProductType productType = ProductType.ITEM;

        public event Action OnItemUpdated;
        private void BoardcastUpdateEvent()
        {
            OnItemUpdated?.Invoke();
        }

        public event Action OnItemRemoved;

        public event Action OnItemInited;
        private void BoardcastInitEvent()
        {
            OnItemInited?.Invoke();
        }

        /// <summary>
        /// Drops the last digit of templateId; 10013 gives 1001.
        /// </summary>
        public int ItemId => templateId / 10;

        public Sprite IconSprite => Singleton<ResourcesService>.Instance.GetShopItemIcon(productType, ItemId);

        /// <summary>
        /// For example, 3 of 4 donated gives 0.75. Overshooting stays at 1, and requiredCount 0
        /// gives 0.
        /// </summary>
        public float Progress => requiredCount > 0 ? Mathf.Clamp01((float)donatedCount / (float)requiredCount) : 0;

        /// <summary>
        /// Items are checked against templateId and donateAmount; any other product type checks the
        /// coin balance.
        /// </summary>
        public bool HasItem => productType == ProductType.ITEM ? Singleton<PlayerGameDataService>.Instance.EnoughItem(templateId, donateAmount) : Singleton<PlayerGameDataService>.Instance.EnoughCoin(donateAmount);

        /// <summary>
        /// False after RemoveItem, because requiredCount is then 0.
        /// </summary>
        public bool IsDonationNeeded => requiredCount > 0 && Progress < 1;

        public ClanDonationInfo()
        {
            Singleton<PlayerGameDataService>.Instance.OnPlayerItemPostUpdate += OnPlayerItemPostUpdate;
            Singleton<PlayerGameDataService>.Instance.OnPlayerCoinUpdated += OnPlayerCoinUpdated;
        }

        public ClanDonationInfo(ClanDonationInfoPD packet)
        {
            SetDonationInfo(packet);

            Singleton<PlayerGameDataService>.Instance.OnPlayerItemPostUpdate += OnPlayerItemPostUpdate;
            Singleton<PlayerGameDataService>.Instance.OnPlayerCoinUpdated += OnPlayerCoinUpdated;
        }

        /// <summary>
        /// Any item change triggers a refresh, not only changes to templateId.
        /// </summary>
        private void OnPlayerItemPostUpdate(short itemId, short amount)
        {
            BoardcastUpdateEvent();
        }

        private void OnPlayerCoinUpdated()
        {
            BoardcastUpdateEvent();
        }

        /// <summary>
        /// Keeps the current templateId and productType. ClanForgeInfo uses this overload for its
        /// coin donation, whose type is set when it is created.
        /// </summary>
        public void SetDonationInfo(int donated, int required, int donateAmount)
        {
            requiredCount = required;
            this.donateAmount = donateAmount;

            UpdateDonatedCount(donated);

            BoardcastInitEvent();
        }

        public void SetDonationInfo(ClanDonationInfoPD packet)
        {
            productType = ProductType.ITEM;
            templateId = packet.itemId;
            requiredCount = packet.requiredCount;
            // Ingredient donations give one item per click.
            donateAmount = 1;

            UpdateDonatedCount(packet.donatedCount);

            BoardcastInitEvent();
        }

        public void UpdateDonatedCount(int newCount)
        {
            donatedCount = newCount;

            BoardcastUpdateEvent();
        }

        public void RemoveItem()
        {
            // templateId and productType are kept, so a later SetDonationInfo can refill the slot.
            donatedCount = 0;
            requiredCount = 0;
            donateAmount = 0;

            OnItemRemoved?.Invoke();
        }
    }
}
