/*
 * Swaps the sibling Image's sprite between the filled and empty star sprites; the Image is fetched
 * in Awake, so EnableStar must not run before it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Leaderboard
{
    [RequireComponent(typeof(Image))]
    public class StarView : MonoBehaviour
    {
        private Image image;
        public Sprite Star;
        public Sprite EmptyStar;
        private void Awake()
        {
            image = GetComponent<Image>();
        }

        public void EnableStar(bool star)
        {
            image.sprite = star ? Star : EmptyStar;
        }
    }
}
