/*
 * Loads and releases Spine skeleton data assets for a fish, chosen by type, evolution and skin,
 * through the reference-counted cache in ResourcesController.
 */
using Spine.Unity;
using Calleza.Enums;
using UnityEngine;
using EatMe.Character;
using EatMe.Scripts.Util;

namespace EatMe.Util
{
    public class FishSpineResources : ResourcesController<FishSpineResources, SkeletonDataAsset>
    {
        private const string SKELETON_KEY_FORMAT = "{0}_{1}_{2}_SkeletonData";
        private const string RESOURCE_PATH_FORMAT = "Fish/{0}";

        #region public function
        public SkeletonDataAsset GetSkeletonDataAsset(FishType fishType, sbyte evo, sbyte skin)
        {
            // Both methods build the same key, so a load and its release hit one cache entry; for
            // evo 2 and skin 1 the key ends in "_2_1_SkeletonData", and the asset is loaded from
            // "Fish/" followed by that key.
            string key = string.Format(SKELETON_KEY_FORMAT, fishType, evo, skin);
            return LoadResource(RESOURCE_PATH_FORMAT, key);
        }

        public void ReleaseSkeletonDataAsset(FishType fishType, sbyte evo, sbyte skin)
        {
            string key = string.Format(SKELETON_KEY_FORMAT, fishType, evo, skin);
            ReleaseResource(key);
        }
        #endregion
    }
}
