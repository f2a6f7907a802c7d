/*
 * Maps challenge icon types to emblem sprites set in the Inspector. For a type with no entry,
 * GetChallengeEmblemSprite calls itself with SWORDFISH_CHALLENGE_ICON, so that entry serves as the
 * default emblem.
 */
using Calleza.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class ChallengeEmblems
{
    public ChallengeIconType ChallengeType;
    public Sprite ChallengeSprite;
}

public class ChallengeEmblemResources : MonoBehaviour
{
    public List<ChallengeEmblems> ChallengeEmblems = new List<ChallengeEmblems>();

    public Sprite GetChallengeEmblemSprite(ChallengeIconType challengeType)
    {
        var res = ChallengeEmblems.FirstOrDefault(type => type.ChallengeType == challengeType);
        return res != null ? res.ChallengeSprite : GetChallengeEmblemSprite(ChallengeIconType.SWORDFISH_CHALLENGE_ICON);
    }
}
