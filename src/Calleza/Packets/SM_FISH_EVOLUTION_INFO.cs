/*
 * Holds one evolution stage of a fish. It is read from the wire as a nested FishData packet, a
 * list of nested item-cost packets, a state and a breeding finish time, and Init then turns the
 * costs into per-item progress. Init must run after reading, because ItemsRequiredStatus is built
 * from unlockCosts and every progress helper iterates it. The state together with the item counts
 * decides whether hatching is possible. The state together with the finish time, compared with the
 * current clock, decides whether collecting is possible.
 */
using System.Linq;
using EatMe.Character;
using EatMe.FishCollection;
using EatMe.GameData;
using BranoVex.Network;
using BranoVex.Network.Buffer;
using BranoVex.Network.Packets;
using BranoVex.Util;
using Calleza.Enums;
using UnityEngine;

namespace Calleza.Packets {
    public class SM_FISH_EVOLUTION_INFO : Packet {

        /// <summary>
        /// Multiplier for FishEvolutionUniqueId; evolution ids of 10 or more would overlap the next
        /// fish type's range.
        /// </summary>
        public const int MAX_EVOLUTIONS = 10;

        public EatMe.Character.FishType FishType { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }

        public ItemRequiredStatus[] ItemsRequiredStatus;

        public sbyte evolution;
        public FishData data;     
        public SM_ITEM_INFO[] unlockCosts;
        public FishEvolutionState fishState;
        public long fishFinishedBreedingTimeMs;

        public int FishEvolutionUniqueId {
            //give each possible combo a unique id respective to the fish&evolutionId
            get { return (int) FishType*MAX_EVOLUTIONS + evolution; }
        }

        public bool IsReadyToHatch {
            get { return fishState == FishEvolutionState.LOCKED && HasCollectedAllItems(); }
        }

        public bool IsReadyToCollect {
            // The finish time must be strictly past; with exactly zero milliseconds remaining the
            // evolution is not yet collectable.
            get { return fishState == FishEvolutionState.BREEDING && TimeRemainingMs < 0; }
        }

        public long TimeRemainingMs {
            // Goes negative once the finish time has passed, which IsReadyToCollect relies on.
            get { return fishFinishedBreedingTimeMs - DateUtil.CurrentEpocTimeMillis(); }
        }

        public void Init(FishType fishType, string name, string desc) {
            FishType = fishType;
            Name = name;
            Description = desc;

            // Builds one status per cost, in the same order; unlockCosts must already be read, or
            // .Length throws on null.
            ItemsRequiredStatus = new ItemRequiredStatus[unlockCosts.Length];
            for (int i = 0; i < unlockCosts.Length; i++) {
                var costInfo = unlockCosts[i];
                ItemsRequiredStatus[i] = new ItemRequiredStatus(costInfo.itemId, costInfo.amount);
            }
        }

        public int GetPrevTotalItemsCollected() {
            // Each item counts at most its required amount, so a surplus of one item cannot make
            // up for a shortfall in another; required 5 with 8 collected adds 5.
            return ItemsRequiredStatus.Sum(irs => Mathf.Min(irs.PrevItemCollectedCount, irs.ItemRequiredAmount));
        }

        public int GetTotalItemsNeeded() {
            return ItemsRequiredStatus.Sum(irs => irs.ItemRequiredAmount);
        }

        public bool HasFoundAnyParts() {
            //even if locked, if someone has some parts already
            return fishState != FishEvolutionState.LOCKED || GetTotalItemsCollected() > 0;
        }

        public int GetTotalItemsCollected() {
            // Uses the same capping as the previous-count sum; for example, required amounts 4 and
            // 6 with counts 10 and 2 give 4+2 = 6.
            return ItemsRequiredStatus.Sum(irs => Mathf.Min(irs.ItemCollectedCount, irs.ItemRequiredAmount));
        }

        public bool HasCollectedAllItems() {
            // True for an empty list, so an evolution with no costs counts as fully collected.
            return !ItemsRequiredStatus.Any(irs => !irs.IsCollected);
        }

        public float GetCollectedProgressPercentage() {
            // The int total is cast to float before dividing, so the result is fractional; 3 of 12
            // gives 0.25.
            return (float) GetTotalItemsCollected()/GetTotalItemsNeeded();
        }

        public int GetCostToSpeedupBreeding() {
            var cost = FishCollectionService.Instance.GetCostToSpeedupBreeding(TimeRemainingMs);
            return cost; 
        }

        public bool HasEnoughToSpeedupBreeding(out int cost) {
            cost = GetCostToSpeedupBreeding();
            // A cost of -1 means no speed-up, and it short-circuits before the currency check; the
            // out value still reaches the caller as -1.
            return cost != -1 && PlayerGameDataService.Instance.EnoughPremiumCurrency(cost);
        }

        public bool RequiresItem(int itemTemplateId) {
            return ItemsRequiredStatus.Any(irs => irs.TemplateId == itemTemplateId);
        }

        public ItemRequiredStatus GetItemRequireStatus(int templateId) {
            // Returns default when nothing matches, and the first entry wins if a template id
            // repeats.
            return ItemsRequiredStatus.FirstOrDefault(item => item.TemplateId == templateId);
        }

        protected override void ReadPacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
            evolution = protocol.ReadSByte(buffer);
            // Each nested packet is preceded by a short byte length. After the factory parses the
            // packet, the position is set to start plus length, so any bytes the nested reader
            // left unread are skipped.
            int len = protocol.ReadShort(buffer);
            int pos = buffer.Position;
            data = (FishData)pf.CreatePacket(buffer);
            buffer.position(pos + len);

            // Item count prefix; each item then follows with its own length prefix, like FishData
            // above.
            unlockCosts = new SM_ITEM_INFO[buffer.getShort()];
            for(int i=0;i<unlockCosts.Length;++i) {
                len = protocol.ReadShort(buffer);
                pos = buffer.Position;
                unlockCosts[i] = (SM_ITEM_INFO)pf.CreatePacket(buffer);
                buffer.position(pos+len);
            }
            fishState = (FishEvolutionState)protocol.ReadEnum(buffer, typeof(FishEvolutionState));
            fishFinishedBreedingTimeMs = protocol.ReadLong(buffer);            
        }

        protected override void WritePacketData(IProtocol protocol, ByteBuffer buffer, IPacketFactory pf) {
            protocol.WriteSByte(buffer, evolution);
            // A zero fills the length slot that the reader expects before each nested body.
            protocol.WriteShort(buffer, 0);
            data.SetPacketId(pf.GetPacketId(data));           
            data.WriteNestedPacketBody(protocol, buffer, pf);
            protocol.WriteShort(buffer, unlockCosts.Length);
            for(int i=0;i<unlockCosts.Length;++i) {
                protocol.WriteShort(buffer, 0);
                unlockCosts[i].SetPacketId(pf.GetPacketId(unlockCosts[i]));
                unlockCosts[i].WriteNestedPacketBody(protocol, buffer, pf);
            }
            // The state goes out as one byte.
            protocol.WriteByte(buffer, (byte) fishState);
            protocol.WriteLong(buffer, fishFinishedBreedingTimeMs);
        }
    }
}
