/*
 * Serializable data for one fish card: name, rarity, name color, sprite and scene object.
 */
namespace Assets.EatMe.Scripts
{
  using Calleza.Enums;
  using UnityEngine;

  [System.Serializable]
  public class FishCard
  {
    public string Name;
    public FishBowlRewardType Rarity;
    public Color CardNameColor;
    public Sprite FishCardSprite;
    public GameObject CardGameObject;
  }
}
