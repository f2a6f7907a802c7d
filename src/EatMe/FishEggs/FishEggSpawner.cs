/*
 * Creates, moves and removes pooled fish-egg objects from server packet data. Spawning names each
 * egg, places it at its start position and the spawner's depth, and scales it from its radius; the
 * local player's own eggs also add to an achievement count and play a sound. Frame updates push
 * start, end and velocity to each known egg at most once per frame. Removal makes explosion-type
 * eggs explode before they go back to the pool.
 */
namespace EatMe.FishEggs
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using EatMe.Achievement;
    using EatMe.Character;
    using EatMe.Pool;
    using EatMe.Scripts.Util;
    using Calleza.Packets;
    using BranoVex.Audio;
    using BranoVex.Util;
    using UnityEngine;
    using Vector2 = UnityEngine.Vector2;
    using CharacterController = EatMe.Character.CharacterController;
    using Debug = BranoVex.Util.Debug;

    public class FishEggSpawner : PoolSpawner<ControllerFishEgg, FishEggData>
    {
        private const string FISH_EGG_NAME_FORMAT = "FishEgg_{0}";

        /// <summary>
        /// The singleton is stored under the generic base type, so the `as` cast gives null if that
        /// instance is some other spawner subclass.
        /// </summary>
        public static FishEggSpawner GetInstance()
        {
            return MonoSingleton<PoolSpawner<ControllerFishEgg, FishEggData>>.Instance as FishEggSpawner;
        }

        public void SpawnExistingFishEggs(FishEggData[] fishEggs)
        {
            // Collects ids that already have a live egg; the query is lazy and runs again for
            // `ToArray` below.
            IEnumerable<string> enumerable = from egg in fishEggs
                where GetItem(egg.FishEggId) != null
                select egg.FishEggId.ToString();
            // Duplicates are only logged; every egg in the array is still passed to `SpawnItems`
            // below.
            if (enumerable.Count() > 0)
            {
                Debug.LogErrorFormat("Spawning fish egg: already exists! : {0}", new object[]
                {
                    string.Join("\n", enumerable.ToArray())
                });
            }
            // One vector is shared by the lambda: z is set once to the spawner depth, and only x
            // and y are overwritten for each egg.
            var vector = Vector3.zero;
            vector.z = DepthZ;
            SpawnItems(fishEggs).ForEach(egg =>
            {
                egg.gameObject.name = string.Format(FISH_EGG_NAME_FORMAT, egg.FishEggData.FishEggId);
                vector.x = egg.FishEggData.StartPosition.X;
                vector.y = egg.FishEggData.StartPosition.Y;
                egg.transform.position = vector;
                // The scale is the diameter, e.g. radius 0.75 gives a uniform scale of 1.5.
                egg.transform.localScale = 2f * egg.FishEggData.radius * Vector3.one;
                egg.gameObject.SetActive(true);
                CharacterController characterController = MonoSingleton<CharacterManager>.Instance.GetCharacterController(egg.FishEggData.EaterId);
                // Eggs owned by other players, or whose character is not found, get no achievement
                // update or sound.
                if (characterController != null && characterController.IsMyPlayer)
                {
                    MonoSingleton<AchievementService>.Instance.UpdateLayEggCount(1);
                    MonoSingleton<AudioService>.Instance.PlaySoundFx(Sound.FishLayEgg, false);
                }
            });
        }

        /// <summary>
        /// New and existing eggs take the same path, so new eggs also get the duplicate check and
        /// the local-player effects.
        /// </summary>
        public void SpawnNewFishEggs(FishEggData[] fishEggs)
        {
            this.SpawnExistingFishEggs(fishEggs);
        }

        public void UpdateFishEggFrameData(long frame, IEnumerable<FishEggData> fishEggData)
        {
            Vector2 startPosition = Vector2.zero;
            Vector3 endPosition = Vector3.zero;
            Vector2 velocity = Vector2.zero;
            foreach (FishEggData current in fishEggData)
            {
                ControllerFishEgg fishEgg = base.GetItem(current.FishEggId);
                // The frame guard ignores eggs with no live object and any data for a frame at or
                // before the last one applied, e.g. after applying frame 10, data for frame 10 or
                // 9 is skipped.
                if (fishEgg != null && fishEgg.processedAtFrame < frame)
                {
                    fishEgg.processedAtFrame = frame;
                    startPosition.x = current.StartPosition.X;
                    startPosition.y = current.StartPosition.Y;
                    // Only x and y are copied, so the end position's z stays 0.
                    endPosition.x = current.EndPosition.X;
                    endPosition.y = current.EndPosition.Y;
                    velocity.x = current.Velocity.X;
                    velocity.y = current.Velocity.Y;
                    fishEgg.UpdatePosition(startPosition, endPosition, velocity);
                }
            }
        }

        public void RemoveFishEgg(long eggId)
        {
            ControllerFishEgg item = base.GetItem(eggId);
            if (item != null)
            {
                // The five explosion types trigger `Explode` first; every other type is just
                // returned to the pool.
                if (item.FishEggData.type == Calleza.Enums.FishEggType.EXPLOSION || item.FishEggData.type == Calleza.Enums.FishEggType.EXPLOSION_II || item.FishEggData.type == Calleza.Enums.FishEggType.FRONT_EXPLOSION || item.FishEggData.type == Calleza.Enums.FishEggType.FRONT_EXPLOSION_II || item.FishEggData.type == Calleza.Enums.FishEggType.FRONT_EXPLOSION_III)
                {
                    Debug.LogFormat("RemoveFishEgg.Explode | {0}", new object[]
                    {
                        item.FishEggData.type
                    });
                    item.Explode(5f);
                }
                // An unknown id is ignored; a found egg is disabled whether or not it exploded.
                base.Disable(item);
            }
        }

        public void RemoveAllFishEggs(bool forceCleanup)
        {
            base.DisableAllItems(forceCleanup);
        }

        public ControllerFishEgg GetFishEgg(short fishEggId)
        {
            return base.GetItem(fishEggId);
        }
    }
}
