/*
 * Loads and releases in-game fish prefabs from "GameFish/<fishType>", keyed by fish type name in
 * the reference-counted ResourcesController cache; each GetPrefab should be matched by a
 * ReleasePrefab.
 */
using EatMe.Character;
using UnityEngine;

namespace EatMe.Util
{
    public class GameFishResources : ResourcesController<GameFishResources, GameObject>
    {
        private const string GAME_FISH_FORMAT = "GameFish/{0}";

        #region Public functions

        public GameObject GetPrefab(FishType fishType)
        {
            return LoadResource(GAME_FISH_FORMAT, fishType.ToString());
        }

        public void ReleasePrefab(FishType fishType)
        {
            ReleaseResource(fishType.ToString());
        }
        #endregion
    }
}
