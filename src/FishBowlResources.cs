/*
 * Holds one Spine fish bowl prefab and returns it for every rarity; the rarity argument is not
 * read.
 */
using EatMe.GameData;
using Calleza.Enums;
using UnityEngine;

public class FishBowlResources : MonoBehaviour
{
    #region inner variables 
    public GameObject fishBowlSpine;
    #endregion

    #region public functions
    public GameObject GetFishBowlPrefab(FishBowlRarity rarity)
    {
        return fishBowlSpine;
    }
    #endregion
}
