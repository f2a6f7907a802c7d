/*
 * Keeps the client's active seaweed hazards keyed by server id and reuses their objects through a
 * queue. Spawn, destroy and trap calls arrive with seaweed ids. Spawning takes an object from the
 * pool or instantiates one; despawning removes it from the map, resets it and queues it for reuse.
 * A single coroutine, restarted by UpdateSeaweedStates, checks at a fixed interval whether any of
 * the local player's trappable fish is close to each seaweed, and sets that seaweed's mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using EatMe.GameOver;
using EatMe.Scripts.Util;
using EatMe.Character;
using Calleza.Packets;
using BranoVex.Util;
using UnityEngine;
using System.Linq;
using Debug = BranoVex.Util.Debug;

namespace EatMe.SeaWeed
{
    public class SeaWeedSpawner : MonoSingleton<SeaWeedSpawner>
    {
        public SeaWeedController SpawnPrefab;

        private readonly Dictionary<short, SeaWeedController> spawnedSeaWeed = new Dictionary<short, SeaWeedController>();
        private readonly Queue<SeaWeedController> pooledSeaWeed = new Queue<SeaWeedController>();
        private Coroutine updateSeaWeedTask;

        public void UpdateSeaweedStates()
        {
            // Stopping the previous loop first keeps only one refresh coroutine running.
            if (updateSeaWeedTask != null)
            {
                StopCoroutine(updateSeaWeedTask);
                updateSeaWeedTask = null;
            }

            updateSeaWeedTask = StartCoroutine(UpdateSeaWeedStates(.75f));
        }

        public Dictionary<short, SeaWeedController> GetAllSeaWeed()
        {
            // Returns the live map, not a copy, so changes by the caller affect the spawner.
            return spawnedSeaWeed;
        }

        public void DestroySeaWeed(short seaWeedId)
        {
            // A missing id is logged twice, once by GetSeaWeed and once here.
            var seaWeed = GetSeaWeed(seaWeedId);
            if (seaWeed != null)
            {
                DespawnSeaWeed(seaWeed);
            }
            else
            {
                Debug.LogError("Trying to destory sea weed that does not exist: " + seaWeedId);
            }
        }

        public void SeaWeedTrappedPlayer(short seaWeedId, short eaterId)
        {
            var seaWeed = GetSeaWeed(seaWeedId);
            if (seaWeed != null)
            {
                seaWeed.ShowElectricEffect(eaterId);
            }
            else
            {
                Debug.LogError("trapped player sea weed doesnt exist: " + seaWeedId + " player: " + eaterId);
            }
        }

        public void SpawnSeaWeed(params SeaWeedData[] seaWeedDatas)
        {
            Array.ForEach(seaWeedDatas, seaWeedData =>
            {
                CreateSeaWeed(seaWeedData);
            });
        }

        /// <summary>
        /// Get sea weed for a sea weed id, try to reuse if possible.
        /// </summary>
        private SeaWeedController CreateSeaWeed(SeaWeedData seaWeedData)
        {
            SeaWeedController seaWeed;
            // A duplicate id reuses the controller already registered and just applies the new
            // data to it.
            if (spawnedSeaWeed.ContainsKey(seaWeedData.SeaWeedId))
            {
                Debug.LogError("Spawning sea weed: " + seaWeedData.SeaWeedId + " but it already exists");
                seaWeed = spawnedSeaWeed[seaWeedData.SeaWeedId];
            }
            else
            {
                seaWeed = (pooledSeaWeed.Count == 0) ? CreateNewSeaWeed() : pooledSeaWeed.Dequeue();
            }

            if (spawnedSeaWeed.ContainsKey(seaWeedData.SeaWeedId))
            {
                spawnedSeaWeed[seaWeedData.SeaWeedId] = seaWeed;
            }
            else
            {
                spawnedSeaWeed.Add(seaWeedData.SeaWeedId, seaWeed);
            }
            seaWeed.SetSeaWeedData(seaWeedData);

            return seaWeed;
        }

        public void RemoveAllSeaWeed(bool forceCleanup)
        {
            // ToList takes a snapshot because DespawnSeaWeed removes entries, and removing from a
            // Dictionary while enumerating it throws.
            spawnedSeaWeed.Values.ToList().ForEach(seaweed =>
            {
                DespawnSeaWeed(seaweed);
            });
        }

        private SeaWeedController GetSeaWeed(short seaWeedId)
        {
            SeaWeedController seaWeed;
            if(!spawnedSeaWeed.TryGetValue(seaWeedId, out seaWeed))
            {
                Debug.LogError("Sea weed not found: " + seaWeedId);
            }
            return seaWeed;
        }

        private void DespawnSeaWeed(SeaWeedController seaWeed)
        {
            // Must come before ExecuteDeathAnimation, which resets SeaWeedId to -1; removing
            // afterwards would look up -1 and leave the real entry behind.
            spawnedSeaWeed.Remove(seaWeed.SeaWeedId);
            seaWeed.ExecuteDeathAnimation();
            pooledSeaWeed.Enqueue(seaWeed);
        }

        private SeaWeedController CreateNewSeaWeed()
        {
            var seaWeed = Instantiate(SpawnPrefab);
            // Parenting under the spawner keeps all seaweed objects in one place in the hierarchy.
            seaWeed.transform.SetParent(transform);
            return seaWeed;
        }

        private IEnumerator UpdateSeaWeedStates(float refreshInterval = .5f)
        {
            while (true)
            {
                // Recomputed each tick, so new splits and changes in CanGetTrapped are picked up
                // on the next refresh.
                var myFishes = 
                    CharacterManager.Instance.GetAllSplitCharactersForOwner(MonoSingleton<WorldService>.Instance.PlayerId)
                    .Where(fish => fish.CanGetTrapped()).ToList();

                foreach (var weed in spawnedSeaWeed.Values)
                {                
                    bool danger = myFishes.Any(
                        characterController => weed.IsFishClose(characterController));

                    weed.SetMode(danger ? SeaWeedMode.Danger : SeaWeedMode.Harmless);
                }
                // UpdateSeaweedStates passes 0.75 seconds, overriding the 0.5 default.
                yield return new WaitForSeconds(refreshInterval);
            }
        }

        private class SeaWeedNotFoundException : Exception
        {
            public short Id;
        }
    }
}
