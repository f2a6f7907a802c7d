using System;
using Calleza.Enums;
using UnityEngine;

/// <summary>
/// One entry of LobbySkillIcons: the icon shown for a skill stat.
/// </summary>
[Serializable]
public class SkillStatIconMatch
{
    public SkillStatType statType;
    public Sprite sprite;
}
