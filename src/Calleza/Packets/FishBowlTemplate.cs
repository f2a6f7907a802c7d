/*
 * Holds one fish-bowl template packet and moves it to and from a byte buffer through the protocol
 * and packet factory. The packet carries an id, a total unlock time, a rarity, a list of nested
 * reward packets and an sbyte extraDraws. Reading and writing use the same field order, and each
 * reward is preceded by a short length. Views use the helper methods to choose a product image: a
 * pack for several rewards, otherwise a type taken from the first reward.
 */
using Calleza.Enums;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Util;
using UnityEngine;
using BranoVex.Network;
using System;
using System.Linq;
using EatMe.FishBowl;
using Debug = UnityEngine.Debug;

namespace Calleza.Packets
{
    public class FishBowlTemplate : Packet
    {
        public short templateId;
        public int totalUnlockTimeSec;
        public FishBowlRarity rarity;
        public FishBowlReward[] rewards;
        public sbyte extraDraws;

        public FishBowlTemplate()
        {
        }

        /// <summary>
        /// With more than one reward and isSingleItem false the result is PACK; otherwise the first
        /// reward decides. For example, 3 rewards give PACK, but 3 rewards with isSingleItem true
        /// give the first reward's type. The initial CHEST value is always overwritten.
        /// </summary>
        public ProductType GetRewardImageType(bool isSingleItem = false)
        {
            ProductType result = ProductType.CHEST;
            if (this.rewards.Length > 1 && !isSingleItem)
            {
                result = ProductType.PACK;
            }
            else
            {
                result = GetSingleProductType();
            }
            return result;
        }

        /// <summary>
        /// GOLD maps to CHIPS, PREMIUM_CURRENCY to itself and TOURNAMENT_TICKET to ITEM. Other
        /// types are passed to FishBowlService, which classifies them as fish (CHEST) or item
        /// (ITEM). An empty list, or a type that is neither fish nor item, falls through to the
        /// same log line and CHEST.
        /// </summary>
        ProductType GetSingleProductType()
        {
            if (this.rewards.Length > 0)
            {
                FishBowlRewardType fbrt = this.rewards[0].type;
                switch (fbrt)
                {
                    case FishBowlRewardType.GOLD:
                        {
                            return ProductType.CHIPS;
                        }
                    case FishBowlRewardType.PREMIUM_CURRENCY:
                        {
                            return ProductType.PREMIUM_CURRENCY;
                        }
                    case FishBowlRewardType.TOURNAMENT_TICKET:
                        {
                            return ProductType.ITEM;
                        }
                    default:
                        {
                            if (Singleton<FishBowlService>.Instance.IsFish(fbrt))
                            {
                                return ProductType.CHEST;
                            }
                            else if (Singleton<FishBowlService>.Instance.IsItem(fbrt))
                            {
                                return ProductType.ITEM;
                            }
                        } break;
                }
            }
            Debug.Log("==== [FishBowlTemplate] GetSingleProductType() | Length of rewards is zero, returning CHEST instead ====");
            return ProductType.CHEST;
        }


        public bool IsTournamentTicket
        {
            get { return (TournamentTicketCount() > 0); }
        }

        /// <summary>
        /// Counts every reward whose type is TOURNAMENT_TICKET; IsTournamentTicket is true as soon
        /// as this count is one or more.
        /// </summary>
        public int TournamentTicketCount()
        {
            return rewards.Count(r => r.type == FishBowlRewardType.TOURNAMENT_TICKET);
        }

        /// <summary>
        /// Only two or more rewards need the popup, so zero or one reward gives false.
        /// </summary>
        public bool NeedToShowPopup()
        {
            return rewards.Length > 1;
        }

        /// <summary>
        /// Read order is short id, int unlock time, enum rarity, short reward count (read straight
        /// from the buffer), then each reward as a short length plus a factory-built packet, and
        /// finally the sbyte extraDraws.
        /// </summary>
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.templateId = protocol.ReadShort(buffer);
            this.totalUnlockTimeSec = protocol.ReadInt(buffer);
            this.rarity = (FishBowlRarity)protocol.ReadEnum(buffer, typeof(FishBowlRarity));
            this.rewards = new FishBowlReward[buffer.getShort()];
            for (int i = 0; i < this.rewards.Length; i++)
            {
                int len = protocol.ReadShort(buffer);
                int posBefore = buffer.Position;
                this.rewards[i] = (FishBowlReward)pf.CreatePacket(buffer, null);
                // The position is reset to the start plus the declared length, so a reward the
                // factory reads short or long cannot shift later fields. For example, posBefore 40
                // and len 12 continue at 52.
                buffer.position(posBefore + len);
            }
            this.extraDraws = protocol.ReadSByte(buffer);
        }

        /// <summary>
        /// Fields are written in the same order ReadPacketData expects them.
        /// </summary>
        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.templateId);
            protocol.WriteInt(buffer, this.totalUnlockTimeSec);
            protocol.WriteByte(buffer, (byte)this.rarity);
            protocol.WriteShort(buffer, this.rewards.Length);
            for (int i = 0; i < this.rewards.Length; i++)
            {
                // A length slot, filled in once the nested body is written.
                protocol.WriteShort(buffer, 0);
                // Each reward is stamped with the id the factory assigns to it before its body is
                // written.
                this.rewards[i].SetPacketId(pf.GetPacketId(this.rewards[i]));
                this.rewards[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            protocol.WriteSByte(buffer, this.extraDraws);
        }
    }


}
