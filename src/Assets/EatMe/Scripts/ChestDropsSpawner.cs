/*
 * Spawns chest drops from SpecialObjectData through the pool base class, keyed by uniqueId. An id
 * already in the pool is reused with a warning; otherwise a one-item batch goes through
 * SpawnItems. SpawnChest then positions, scales, names and activates each chest. RemoveChestDrop
 * credits the local fish before returning the chest to the pool.
 */
using EatMe.Pool;
using Calleza.Packets;
using UnityEngine;

namespace Assets.EatMe.Scripts
{
    public class ChestDropsSpawner : PoolSpawner<ChestDropController, SpecialObjectData>
    {
        private const string CHEST_DROP_NAME = "Chest_{0}";

        /// <summary>
        /// Caches the prefab sprite's x-scale taken from the first chest spawned; 0 means it has
        /// not been captured yet.
        /// </summary>
        private float chestSize = 0;


        public void SpawnNewChestsDrop(SpecialObjectData chestSpecialObjectData)
        {
            // New and already-known drops follow the same path.
            SpawnExistingChestsDrop(chestSpecialObjectData);
        }

        public void SpawnExistingChestsDrop(SpecialObjectData chestSpecialObjectData)
        {
            ChestDropController chest = GetItem(chestSpecialObjectData.uniqueId);
            if (chest != null)
            {
                Debug.LogWarningFormat("ChestDropsSpawner()->SpawnExistingCoins() - Spawning chest: {0} already exists!", chestSpecialObjectData.uniqueId);
                SpawnChest(chest);
            }
            else
            {

                SpecialObjectData[] chests = new SpecialObjectData[1];
                chests[0] = chestSpecialObjectData;
                SpawnItems(chests).ForEach(SpawnChest);
            }
        }

        public void RemoveChestDrop(long chestId)
        {
            ChestDropController chestController = GetItem(chestId);
            // The local character is credited with a coin before the chest is handed back to the
            // pool.
            chestController.BeEatenByFish();
            Disable(chestController);
        }

        public ChestDropController GetChestDropController(long chestId)
        {
            return GetItem(chestId);
        }

        public static ChestDropsSpawner GetInstance()
        {
            return Instance as ChestDropsSpawner;
        }

        private void SpawnChest(ChestDropController chest)
        {
            // The base scale is read only once, because later chests already carry a
            // radius-multiplied scale from SetScale. For example, with a base of 0.5 and a radius
            // of 3, the chest gets 1.5; re-reading would make the next radius-3 chest 4.5.
            if (chestSize <= 0)
                chestSize = chest.SpriteTransform.localScale.x;

            // Only X and Y come from the data; depth is the spawner's DepthZ.
            chest.transform.position = new Vector3(chest.GetChestDropObjectData().position.X, chest.GetChestDropObjectData().position.Y, DepthZ);
            // Final scale is the base scale times the radius, e.g. 0.5 * 2 = 1 on every axis.
            chest.SetScale(chestSize * chest.GetChestDropObjectData().radius * Vector3.one);
            chest.name = string.Format(CHEST_DROP_NAME, chest.GetChestDropObjectData().uniqueId);
            chest.gameObject.SetActive(true);
        }
    }
}
