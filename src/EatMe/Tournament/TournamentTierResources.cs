/*
 * Maps tournament tiers to sprites set in the inspector: GetTierIconSprite scans the tierIcons
 * array for the first entry whose tier matches, and when none does it logs a warning and returns a
 * null sprite.
 */
using System;
using System.Linq;
using UnityEngine;
using EatMe.GameData;

namespace EatMe.Tournament
{
    [Serializable]
    public class TournamentTierIcon
    {
        public TournamentTier tierType;
        public Sprite tierIcon;
    }

    public class TournamentTierResources : MonoBehaviour
    {
        public TournamentTierIcon[] tierIcons;

        public Sprite GetTierIconSprite(TournamentTier tierType)
        {
            // This is a linear scan, so if two entries share a tier the earlier one in the array
            // wins.
            var tierIconData = tierIcons.FirstOrDefault(tier => tier.tierType == tierType);
            if(tierIconData != null)
                return tierIconData.tierIcon;

            Debug.LogWarningFormat("==== GetTierIconSprite TournamentTier {0} not found ! returning null ! ====", tierType);
            return null;
        }
    }
}
