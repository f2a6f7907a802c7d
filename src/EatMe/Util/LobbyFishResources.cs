/*
 * Loads and releases lobby fish prefabs from "LobbyFish/<fishType>", keyed by fish type name; as a
 * separate singleton it keeps its own cache and counts apart from GameFishResources.
 */
using Spine.Unity;
using Calleza.Enums;
using UnityEngine;
using EatMe.Character;

namespace EatMe.Util
{
    public class LobbyFishResources : ResourcesController<LobbyFishResources, GameObject>
    {
        private const string LOBBY_FISH_FORMAT = "LobbyFish/{0}";

        #region public function
        public GameObject GetPrefab(FishType fishType)
        {
            return LoadResource(LOBBY_FISH_FORMAT, fishType.ToString());
        }

        public void ReleasePrefab(FishType fishType)
        {
            ReleaseResource(fishType.ToString());
        }
        #endregion
    }
}
