using System;
using EatMe.Character;
using UnityEngine;

/// <summary>
/// One entry of LobbySkillIcons: the skill icon shown for a fish.
/// </summary>
[Serializable]
public class SkillIconMatch
{
    public FishType fishType;
    public Sprite sprite;
}
