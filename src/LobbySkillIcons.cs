/*
 * Looks up inspector-set icon sprites for a fish type's skill and for a skill stat type, taking
 * the first matching entry in each list.
 */
using System.Collections.Generic;
using UnityEngine;
using EatMe.Character;
using Calleza.Enums;
using System.Linq;

public class LobbySkillIcons : MonoBehaviour
{
    #region Public variables 
    public List<SkillIconMatch> icons;
    public List<SkillStatIconMatch> statIcons;
    #endregion

    #region Public functions
    public Sprite GetSkillIconSprite(FishType fishType)
    {
        return icons.FirstOrDefault((icon) => { return icon.fishType == fishType; }).sprite;
    }

    public Sprite GetSkillStatSprite(SkillStatType statType)
    {
        return statIcons.FirstOrDefault((icon) => { return icon.statType == statType; }).sprite;
    }
    #endregion
}
