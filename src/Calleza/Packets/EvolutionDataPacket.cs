/*
 * Defines one evolution stage of a fish as a packet. The wire format holds the food cost, the max
 * food count and the star count, followed by whatever the base packet serializes. Init fills the
 * client-side fields that are not read from the wire: the fish and evolution ids, unlock state,
 * rarity, max stars, the skill packet and the localized name and description. The ids drive both
 * the localization key lookup and the combined unique id, and the food cost getter is scaled by a
 * multiplier from the world service.
 */
using UnityEngine;

using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;

using SmartLocalization;

using Calleza.Enums;
using EatMe.Scripts.Util;

namespace Calleza.Packets
{
    public class EvolutionDataPacket : MSPacket
    {
        /// <summary>
        /// Used as the stride per fish in FishEvolutionUniqueId, so ids stay distinct only while
        /// EvoId stays below this value.
        /// </summary>
        public const int MAX_EVOLUTIONS = 10;

        private const string FISH_EVOLUTION_NAME_KEY_FORMAT = "FishEvolutionName_{0}_{1}";
        private const string FISH_EVOLUTION_DESC_KEY_FORMAT = "FishEvolutionDesc_{0}_{1}";

        /// <summary>
        /// Assigned only through Init; ReadPacketData and WritePacketData here never touch it.
        /// </summary>
        public SM_SKILL_INFO skill;

        public short evolutionFoodCost;
        public short maxFoodCount;
        public sbyte starsCount;

        /// <summary>
        /// Raw cost times the world multiplier, floored. For example, 125 with a multiplier of 0.5
        /// gives 62.5, which becomes 62.
        /// </summary>
        public int EvolutionFoodCost
        {
            get { return Mathf.FloorToInt(this.evolutionFoodCost * MonoSingleton<WorldService>.Instance.EvolutionFoodCostMultiplier);  }
        }
        public string Name
        {
            get; private set;
        }

        public string Description
        {
            get; private set;
        }

        public sbyte FishId
        {
            get; private set;
        }

        public sbyte EvoId
        {
            get; private set;
        }
        public EatMe.Character.FishType FishType
        {
            get { return (EatMe.Character.FishType)FishId; } 
        }

        public bool IsUnlocked
        {
            get; private set;
        }

        public int Star
        {
            get { return this.starsCount; }
        }

        public int MaxStar
        {
            get;private set;
        }

        /// <summary>
        /// FishId 3 with EvoId 2 gives 3 * 10 + 2 = 32. An EvoId of 10 or more would collide with
        /// the next fish's ids.
        /// </summary>
        public int FishEvolutionUniqueId
        {
            get { return (FishId * MAX_EVOLUTIONS) + EvoId; }
        }

        public Rarity Rarity
        {
            get; private set;
        }

        public bool IsBlackNeeded
        {
            get; private set;
        }

        /// <summary>
        /// Call before reading Name, Description, FishId or EvoId. Fish 3, evolution 2 looks up the
        /// key "FishEvolutionName_3_2" and the matching description key.
        /// </summary>
        public void Init(sbyte fishId, sbyte evoId, int maxStar, bool isUnlocked, Rarity rarity, SM_SKILL_INFO skillPacket, bool isBlackNeeded) 
        {
            this.FishId = fishId;
            this.EvoId = evoId;

            this.Name = LanguageManager.Instance.GetTextValue(string.Format(FISH_EVOLUTION_NAME_KEY_FORMAT, fishId, evoId));
            this.Description = LanguageManager.Instance.GetTextValue(string.Format(FISH_EVOLUTION_DESC_KEY_FORMAT, fishId, evoId));

            this.IsUnlocked = isUnlocked;
            this.skill = skillPacket;

            this.Rarity = rarity;
            this.IsBlackNeeded = isBlackNeeded;
            this.MaxStar = maxStar;
        }

        /// <summary>
        /// The field order must match WritePacketData exactly: short, short, sbyte, then the base
        /// data. Any reordering shifts every later byte.
        /// </summary>
        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            this.evolutionFoodCost = protocol.ReadShort(buffer);
            this.maxFoodCount = protocol.ReadShort(buffer);
            this.starsCount = protocol.ReadSByte(buffer);

            base.ReadPacketData(protocol, buffer, pf);
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf)
        {
            protocol.WriteShort(buffer, this.evolutionFoodCost);
            protocol.WriteShort(buffer, this.maxFoodCount);
            protocol.WriteSByte(buffer, this.starsCount);

            base.WritePacketData(protocol, buffer, pf);
        }
    }
}
