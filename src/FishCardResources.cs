/*
 * Serializable list of per-rarity card backgrounds and text colors, looked up by rarity; the first
 * entry whose Rarity matches wins, and a rarity with no entry gives null.
 */
using System.Collections.Generic;
using Calleza.Enums;
using UnityEngine;
using System.Linq;
using System;

[Serializable]
public class FishCardResource
{
    public Rarity Rarity;
    public Sprite Background;
    public Color TextColor;
}

public class FishCardResources : MonoBehaviour
{
    #region inner variables 
    public List<FishCardResource> fishCardResources;
    #endregion

    #region public functions
    public FishCardResource GetFishCardResource(Rarity rarity)
    {
        return fishCardResources.FirstOrDefault((res) =>
        {
            return res.Rarity == rarity;
        });
    }
    #endregion
}
