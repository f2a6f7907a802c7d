/*
 * Maps bonus types to sprites set in the Inspector. GetBonusIcon returns the sprite of the first
 * entry whose type matches; when none matches it logs a warning and returns null.
 */
using Calleza.Enums;
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class BonusIconResource
{
    public BonusType bonusType;
    public Sprite iconSprite;
}

public class BonusIconResources : MonoBehaviour
{
    public BonusIconResource[] icons;

    public Sprite GetBonusIcon(BonusType bonusType)
    {
        var iconRes = icons.FirstOrDefault(res => res.bonusType == bonusType);
        if (iconRes != null)
        {
            return iconRes.iconSprite;
        }
        else
        {
            Debug.LogWarningFormat("=== BonusIconResources GetBonusIcon not found. {0}", bonusType);
        }
        return null;
    }
}
