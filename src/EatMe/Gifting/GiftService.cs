/*
 * Handles player-to-player gifting over the server connection. SendGift and ClaimGift send request
 * packets, and the matching response packets arrive in handlers marked as packet listeners. A
 * successful claim turns each fishbowl content in the reply into reward data and shows it in the
 * fishbowl reward popup. A send reply shows an announcement or an error popup, using texts
 * localized once at initialization. A self gift count packet stores the count on the player data
 * and raises OnSelfGiftCountUpdated.
 */
using System;
using Calleza.Packets;
using Calleza.Enums;
using BranoVex.Network.Packets;
using BranoVex.Util;
using BranoVex.Network;
using EatMe.Scripts.GameData;
using EatMe.Analytics;
using System.Collections.Generic;
using EatMe.FishBowl;
using EatMe.UI.Announcements;
using SmartLocalization;

namespace EatMe.Gifting
{
    public class GiftService : Singleton<GiftService>
    {
        //		State variables
        // ====================================================
        private int giftTemplateId = -1;

        private string karmaString;
        private string karmaErrorHeading;
        private string karmaErrorMessage;
        private string noItemHeading;
        private string noItemMessage;
        private string buttonOk;

        /// <summary>
        /// Raised with the new count after it has been stored in PlayerData, so subscribers can
        /// read either one.
        /// </summary>
        public event Action<sbyte> OnSelfGiftCountUpdated;

        //		Public API
        // ====================================================
        protected override void OnInitialized()
        {
            base.OnInitialized();
            // Registering this instance lets the server route incoming packets to the methods
            // below marked with PacketListener; without it none of the handlers run.
            Server.INSTANCE.RegisterPacketListeners(this);

            karmaString = LanguageManager.Instance.GetTextValue("Gift_karmaIncreased");
            karmaErrorHeading = LanguageManager.Instance.GetTextValue("Gift_karmaErrorHeading");
            karmaErrorMessage = LanguageManager.Instance.GetTextValue("Gift_karmaErrorMessage");
            noItemHeading = LanguageManager.Instance.GetTextValue("Gift_noItemHeading");
            noItemMessage = LanguageManager.Instance.GetTextValue("Gift_noItemMessage");
            buttonOk = LanguageManager.Instance.GetTextValue("Button_Ok");
        }

        public void SendGift(long playerId)
        {
            Debug.LogFormat("== sending gift to friend {0}", playerId);
            // The outcome is not known here; it comes back as SM_GIVE_GIFT_RESPONSE in
            // OnReceivedSendGiftResponse.
            Server.INSTANCE.SendPacket(new CM_GIVE_GIFT
            {
                playerId = playerId
            });

            Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.SEND_GIFT);

        }

        //		Packet handlers
        // ====================================================
        [PacketListener]
        private void OnReceivedClaimGiftResult(SM_CLAIM_GIFT_RESPONSE packet)
        {
            Debug.LogWarning("OnReceivedClaimGiftResult() Packet -> Result: " + packet.result + " Rewards.Length: " + packet.rewards.Length);

            if (packet.result == GiftResult.SUCCESS)
            {
                Debug.Log("[GiftService] GenerateFishBowlRewardData START");
                var parsed = new List<FishBowlRewardData>();
                // Rewards from every content entry are appended into one list, so a reply with two
                // contents yields a single popup holding both sets.
                foreach (FishbowlContent content in packet.rewards)
                {
                    parsed.AddRange(Singleton<FishBowlService>.Instance.GenerateFishBowlRewardData(content.rewards, FishBowlRarity.GIFT));
                }
                Debug.Log("[GiftService] GenerateFishBowlRewardData FINISHED");
                PopupController<FishBowlRewardPopupController>.Instance.Apply(parsed.ToArray(), FishBowlRarity.GIFT, -1);
                PopupController<FishBowlRewardPopupController>.Instance.Show();
            }
            else
            {
                Debug.LogWarningFormat("[GiftService] OnReceivedClaimGiftResult : {0}", packet.result);
            }

            // Sent for every claim reply, whether it succeeded or not.
            Singleton<AnalyticsService>.Instance.SendClientAnalyticEvent(ClientAnalyticEvent.COLLECT_GIFT);

        }

        [PacketListener]
        private void OnReceivedSendGiftResponse(SM_GIVE_GIFT_RESPONSE giveGiftResponse)
        {
            Debug.LogFormat("Send gift response {0}", giveGiftResponse.result);

            if (giveGiftResponse.result == GiftResult.SUCCESS)
            {
                Singleton<ServiceAnnouncements>.Instance.ShowAnnouncement(karmaString);
            }
            else if(giveGiftResponse.result == GiftResult.INVALID)
            {
                PopupController<GenericPopupController>.Instance.ShowMessage(karmaErrorHeading, karmaErrorMessage, buttonOk, null);
            }
            else
            {
                // Any result other than SUCCESS and INVALID falls through to the no-item
                // announcement.
                Singleton<ServiceAnnouncements>.Instance.ShowAnnouncement(noItemMessage);
            }



        }

        [PacketListener]
        private void OnReceivedSelfGiftCount(SM_SELF_GIFT_COUNT packet)
        {
            GameDataContainer.PlayerData.GiftCount = packet.count;
            if (OnSelfGiftCountUpdated != null)
            {
                OnSelfGiftCountUpdated(packet.count);
            }
        }

        public void ClaimGift()
        {
            // The response arrives in OnReceivedClaimGiftResult.
            Server.INSTANCE.SendPacket(new CM_CLAIM_GIFT_ITEM());
        }
    }
}
