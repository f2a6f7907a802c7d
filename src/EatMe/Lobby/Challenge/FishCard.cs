using Random = UnityEngine.Random;
using UnityEngine.UI;
using EatMe.Scripts;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System;
using UnityEngine;
using Calleza.Enums;

namespace EatMe.Lobby.Challenge {
	[Serializable]
	public class FishCard {
		public String Name;
		public FishBowlRewardType Rarity;
		public Color CardNameColor;
		public Sprite FishCardSprite;
		public GameObject CardGameObject;
	}
}
