/*
 * Pool of death effects keyed by death id, built on PoolSpawner. Each distinct player joining the
 * world pre-creates one disabled effect while the spawner has fewer than 20 children, so the pool
 * grows ahead of need. Disabled items leave the spawned list and wait in the queue for reuse.
 */
using System.Collections.Generic;
using System.Linq;
using EatMe.Pool;
using EatMe.Scripts.Util;
using EatMe.UI.Game;
using UnityEngine;

namespace EatMe.DeathEffect {
    public class FishDeathEffectSpawner : PoolSpawner<ControllerDeathEffect, DeathData> {
        const int PRE_SPAWN_ITEM_COUNT = 20;
        const string DEATH_EFFECT_NAME_FORMAT = "DeathEffect_{0}";

        List<long> playerIds;

        public static FishDeathEffectSpawner GetInstance() {
            // The singleton is registered under the generic base type; as gives null if that
            // instance is some other subclass.
            return MonoSingleton<PoolSpawner<ControllerDeathEffect, DeathData>>.Instance as FishDeathEffectSpawner;
        }

        protected override void Awake() {
            base.Awake();
            playerIds = new List<long>();
            BranoVex.Util.Singleton<GameService>.Instance.OnPlayerJoinedWorld += OnPlayerJoinedWorld;
        }

        void OnPlayerJoinedWorld(Calleza.Packets.SM_PLAYER_JOINED_WORLD packet) {
            // A player id seen before adds nothing, and neither does a join once 20 children
            // exist.
            if(!playerIds.Contains(packet.playerId) && transform.childCount < PRE_SPAWN_ITEM_COUNT) {
                ControllerDeathEffect item = InstantiateNewItem(this.transform);
                _spawned.Add(item);
                Disable(item);
                playerIds.Add(packet.playerId);
            }
        }

        public ControllerDeathEffect GetDeathEffect(long deathId) {
            ControllerDeathEffect item = SpawnItem(new DeathData() {
                id = deathId
            });
            // Renamed on each use; e.g. id 42 gives DeathEffect_42.
            item.gameObject.name = string.Format(DEATH_EFFECT_NAME_FORMAT, deathId);
            return item;
        }

        public void RemoveDeathEffect(long deathId) {
            Disable(GetItem(deathId));
        }

        public void RemoveAllDeathEffects() {
            DisableAllItems(false);
        }

        protected override void Disable(ControllerDeathEffect item) {
            if(item != null) {
                // Hidden rather than destroyed, so the same object comes back out of the queue on
                // a later spawn.
                item.SetActive(false);
                _spawned.Remove(item);
                _pooled.Enqueue(item);
            }
        }
    }
}
