/*
 * Inspector-filled lists map skill attribute types and skill stat types to icon sprites. Each
 * GetIcon overload returns the first matching sprite, or null when no entry matches.
 */
using System.Collections.Generic;
using System.Linq;
using Calleza.Enums;
using UnityEngine;

/// <summary>
/// One attribute-type-to-sprite pair, editable in the inspector.
/// </summary>
[System.Serializable]
public class SkillAttributesResource
{
    public SkillAttributesType AttributesType;
    public Sprite iconSprite;
}

/// <summary>
/// One stat-type-to-sprite pair, editable in the inspector.
/// </summary>
[System.Serializable]
public class SkillStateResource
{
    public SkillStatType StateType;
    public Sprite iconSprite;
}

public class SkillAttributesResources : MonoBehaviour
{
    public List<SkillAttributesResource> skillAttributeResources;
    public List<SkillStateResource> skillStatResources;

    public Sprite GetIcon(SkillAttributesType type)
    {
        // Linear search, so with duplicate entries the first listed wins.
        SkillAttributesResource match = skillAttributeResources.FirstOrDefault(r => r.AttributesType == type);
        if(match != null)
            return match.iconSprite;

        return null;
    }

    public Sprite GetIcon(SkillStatType type)
    {
        SkillStateResource match = skillStatResources.FirstOrDefault(r => r.StateType == type);
        if (match != null)
            return match.iconSprite;

        return null;
    }
}
