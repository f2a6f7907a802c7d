/*
 * Holds one chest drop as a pooled scene object. It keeps the server's SpecialObjectData and
 * exposes its uniqueId as the pool key. It resizes the sprite and its bubble art together, and
 * when the chest is eaten it credits the local character with a coin. SetData must run before Id
 * or GetChestDropObjectData are read, because both return the stored data; Unity's destroy
 * callback raises OnDestroyed.
 */
using System;
using Assets.EatMe.Scripts;
using EatMe.Pool;
using EatMe.Character;
using Calleza.Packets;
using UnityEngine;
using Vector2 = UnityEngine.Vector2;
using EatMe.Scripts.Util;

namespace Assets.EatMe.Scripts
{
    public class ChestDropController : MonoBehaviour, IPoolItem<SpecialObjectData>
    {
        /// <summary>
        /// The destroyed notification.
        /// </summary>
        public event Action OnDestroyed;

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        public long Id
        {
            get { return specialObjectData.uniqueId; }
        }

        public Transform SpriteTransform { get { return spriteTransform; } }

        [SerializeField]
        private Transform spriteTransform;

        [SerializeField]
        private Transform bubbleArtTransform;

        /// <summary>
        /// Bubble scale at a sprite x-scale of 1; SetScale multiplies it by the sprite's current
        /// x-scale.
        /// </summary>
        [SerializeField]
        private Vector2 startBubbleSize;

        private SpecialObjectData specialObjectData;

        public void SetData(SpecialObjectData data)
        {
            this.specialObjectData = data;
        }

        public void BeEatenByFish()
        {

            var currentCharacterController = MonoSingleton<CharacterManager>.Instance.MyCharacterController;
            // Only the local player's character is credited, and if there is none the call does
            // nothing; the food type is always Coin.
            if (currentCharacterController != null)
            {
               MonoSingleton<CharacterManager>.Instance.MyCharacterController.EatFood(FoodType.Coin);
            }
        }

        public void SetScale(Vector2 scale)
        {
            spriteTransform.localScale = scale;

            // The bubble follows only the x component, so a sprite scale of (2, 3) gives a bubble
            // of startBubbleSize * 2.
            bubbleArtTransform.localScale = startBubbleSize * spriteTransform.localScale.x;
        }

        /// <summary>
        /// Raises the destroy event.
        /// </summary>
        private void OnDestroy()
        {
            // Null when nothing has subscribed, so the check avoids invoking an empty event.
            if (OnDestroyed != null)
                OnDestroyed();
        }

        public SpecialObjectData GetChestDropObjectData()
        {
            return specialObjectData;
        }
    }
}
