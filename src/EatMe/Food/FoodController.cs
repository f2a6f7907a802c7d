/*
 * Displays one food item, showing a random sprite at a packet-given position. An id of -1 means
 * the object is idle: its sprite is hidden and its name marks it as unused.
 */
using System;
using UnityEngine;

namespace EatMe.Food
{
    public class FoodController : MonoBehaviour
    {
        public Sprite[] foodArts;
        public const short DISABLED_FOOD_ID = -1;
        private const float suctionTime = 0.2f;
        private SpriteRenderer spriteRenderer;
        public short FoodId { get; private set; }

        public bool IsUsing
        {
            get
            {
                return FoodId != DISABLED_FOOD_ID;
            }
        }

        private void Awake()
        {
            // Hiding here means every new instance starts idle, with id -1 and the renderer off.
            spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            Hide();
        }

        private void SetFoodId(short id)
        {
            gameObject.name = ((id != DISABLED_FOOD_ID) ? string.Format("Food_{0}", id) : "Food_NOT_USING");
            FoodId = id;
            // The renderer is on only while the id is a real food id, so setting the id also shows
            // or hides the sprite.
            spriteRenderer.enabled = IsUsing;
        }

        public void RandomFoodArt()
        {
            // The integer overload excludes the upper bound, so every index from 0 to `Length - 1`
            // can be picked.
            int num = UnityEngine.Random.Range(0, foodArts.Length);
            spriteRenderer.sprite = foodArts[num];
        }

        public void UpdateController(Calleza.Packets.FoodData data)
        {
            RandomFoodArt();
            // The art is chosen before the id is set, so the sprite is in place when the renderer
            // turns on.
            SetFoodId(data.FoodId);
            transform.position = new Vector3(data.Position.X, data.Position.Y, 0f);
        }

        public void Hide()
        {
            SetFoodId(DISABLED_FOOD_ID);
        }
    }
}
