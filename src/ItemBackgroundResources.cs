/*
 * Serializable list pairing each rarity with an item background sprite; GetItemBackgroundSprite
 * returns the sprite of the first matching entry, or null when no entry has that rarity.
 */
using System.Collections.Generic;
using Calleza.Enums;
using UnityEngine;
using System.Linq;
using System;


[Serializable]
public class ItemBackgroundResource
{
    public Rarity Rarity;
    public Sprite Background;
}

public class ItemBackgroundResources : MonoBehaviour
{
    #region inner variables 
    public List<ItemBackgroundResource> fishCardResources;
    #endregion

    #region public functions

    public Sprite GetItemBackgroundSprite(Rarity rarity)
    {
        ItemBackgroundResource resource = fishCardResources.FirstOrDefault((r) =>
        {
            return r.Rarity == rarity;
        });

        if(resource != null)
        {
            return resource.Background;
        }

        return null;
    }
    #endregion
}
