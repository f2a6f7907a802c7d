/*
 * Maps challenge icon types to sprites set in the Inspector. GetChallengeIconSprite returns the
 * first matching entry's sprite, or null, with no fallback, when the type is absent.
 */
using Calleza.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ChallengeIcons
{
    public ChallengeIconType ChallengeType;
    public Sprite ChallengeSprite;
}

public class ChallengeIconResources : MonoBehaviour
{
    public List<ChallengeIcons> ChallengeIconses = new List<ChallengeIcons>();

    public Sprite GetChallengeIconSprite(ChallengeIconType challengeType)
    {
        var res = ChallengeIconses.FirstOrDefault(type => type.ChallengeType == challengeType);
        return res != null ? res.ChallengeSprite : null;
    }
}
