using System;
using EatMe.GameData;
using BranoVex.Network;
using BranoVex.Util;
using Calleza.Enums;
using Calleza.Packets;
using UnityEngine;

namespace EatMe.Clans
{
    /// <summary>
    /// One clan buff built from ClanBuffPD: its status, gold donation progress and, once
    /// activated, its remaining time.
    /// </summary>
    public class ClanBuffsInfo
    {
        public short buffId;
        public ClanBuffStatus status;
        public sbyte requiredClanLevel;
        public int donationStep;
        public int donatedGold;
        public int requiredGold;
        public long activatedTimestamp;
        public int durationMinutes;

        public event Action OnBuffsUpdated;

        private const string BUFFS_NAME_KEY_FORMAT = "Buff_Name_{0}";
        private const string BUFFS_DESC_KEY_FORMAT = "Buff_Desc_{0}";
        private const string BUFFS_STATUS_KEY_FORMAT = "Buff_Status_{0}";

        /// <summary>
        /// Server time in epoch milliseconds at which an activated buff runs out.
        /// </summary>
        private long EndTimestamp => activatedTimestamp + durationMinutes * 60000L;

        private double RemainingMillis => Math.Max(0, EndTimestamp - (Server.INSTANCE.ServerTime - new DateTime(1970, 1, 1)).TotalMilliseconds);

        /// <summary>
        /// An activated buff shows the share of its time left; any other buff the share of gold
        /// donated, e.g. 250 of 1000 gives 0.25. Nothing required gives 0.
        /// </summary>
        public float Progress
        {
            get
            {
                if (status == ClanBuffStatus.ACTIVATED)
                {
                    return durationMinutes > 0 ? Mathf.Clamp01((float)(RemainingMillis / (durationMinutes * 60000.0))) : 0;
                }
                return requiredGold > 0 ? Mathf.Clamp01((float)donatedGold / requiredGold) : 0;
            }
        }

        /// <summary>
        /// Gold per tap is requiredGold / donationStep in integer division, as for forge items;
        /// zero steps give 0.
        /// </summary>
        public int DonateAmount => donationStep > 0 ? requiredGold / donationStep : 0;

        public bool HasEnoughCoinToDonate => Singleton<PlayerGameDataService>.Instance.EnoughCoin(DonateAmount);

        public Sprite Icon => Singleton<ResourcesService>.Instance.GetBuffsIcon(buffId);

        public string BuffsNameKey => string.Format(BUFFS_NAME_KEY_FORMAT, buffId);

        public string BuffsDescKey => string.Format(BUFFS_DESC_KEY_FORMAT, buffId);

        public string BuffsStatusKey => string.Format(BUFFS_STATUS_KEY_FORMAT, status);

        /// <summary>
        /// Time left of an activated buff as hours, minutes and seconds, e.g. "01:30:00".
        /// </summary>
        public string TimeRemainText => TimeUtil.GetHMSTimeStringBySec((float)(RemainingMillis / 1000));

        public ClanBuffsInfo(ClanBuffPD packet)
        {
            UpdateBuffs(packet);
        }

        public void UpdateBuffs(ClanBuffPD packet)
        {
            buffId = packet.buffId;
            status = packet.status;
            requiredClanLevel = packet.requiredClanLevel;
            donationStep = packet.donationStep;
            donatedGold = packet.donatedGold;
            requiredGold = packet.requiredGold;
            activatedTimestamp = packet.activatedTimestamp;
            durationMinutes = packet.durationMinutes;

            BoardcastUpdate();
        }

        public void ActivateBuffs(long timestamp)
        {
            status = ClanBuffStatus.ACTIVATED;
            activatedTimestamp = timestamp;

            BoardcastUpdate();
        }

        /// <summary>
        /// A buff that ran out takes donations again from nothing.
        /// </summary>
        public void DeactivateBuffs()
        {
            status = ClanBuffStatus.IN_PROGRESS;
            donatedGold = 0;

            BoardcastUpdate();
        }

        public void UpdateDonatedGold(int newDonatedGold)
        {
            donatedGold = newDonatedGold;

            BoardcastUpdate();
        }

        /// <summary>
        /// Unlocking opens the buff for donations.
        /// </summary>
        public void UnlockedBuffs()
        {
            status = ClanBuffStatus.IN_PROGRESS;

            BoardcastUpdate();
        }

        private void BoardcastUpdate()
        {
            OnBuffsUpdated?.Invoke();
        }
    }
}
