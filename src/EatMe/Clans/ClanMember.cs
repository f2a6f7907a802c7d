/*
 * Mirrors one clan member's data from a ClanMemberInfoPD packet. Each update method sets a field
 * and raises OnMemberUpdated, while RemoveMember clears the fields to sentinel values and raises
 * OnMemberRemoved instead.
 */
using Calleza.Packets;
using System;

namespace EatMe.Clans {
    public class ClanMember {
        public event Action OnMemberUpdated;
        public event Action OnMemberRemoved;

        public long playerId;
        public string playerName;
        public bool isLeader;
        public long lastOnlineTimestamp;
        public int trophies;

        /// <summary>
        /// The update event fires here too, but no handler can be attached yet during construction.
        /// </summary>
        public ClanMember(ClanMemberInfoPD packet) {
            this.UpdateMember(packet);
        }

        public void UpdateMember(ClanMemberInfoPD packet) {
            this.playerId = packet.playerId;
            this.playerName = packet.playerName;
            this.isLeader = packet.isLeader;
            this.lastOnlineTimestamp = packet.lastOnlineTimestamp;
            this.trophies = packet.trophies;
            BoardcastUpdateEvent();
        }

        public void UpdateTrophies(int trophies) {
            this.trophies = trophies;
            BoardcastUpdateEvent();
        }

        public void UpdateLastOnline(long timestamp) {
            this.lastOnlineTimestamp = timestamp;
            BoardcastUpdateEvent();
        }

        public void UpdateLeaderRole(bool isLeader) {
            this.isLeader = isLeader;
            BoardcastUpdateEvent();
        }

        /// <summary>
        /// Uses -1 and an empty name as "no member" values, and raises no event on its own.
        /// </summary>
        public void Reset() {
            this.playerId = -1;
            this.playerName = string.Empty;
            this.isLeader = false;
            this.lastOnlineTimestamp = -1;
            this.trophies = -1;
        }

        /// <summary>
        /// Only removal listeners are told; OnMemberUpdated does not fire on removal.
        /// </summary>
        public void RemoveMember() {
            this.Reset();
            if(this.OnMemberRemoved != null) OnMemberRemoved();
        }

        void BoardcastUpdateEvent() {
            if(this.OnMemberUpdated != null) OnMemberUpdated();
        }
    }
}
