/*
 * Fills a row of star images: the first star-many use the sprite at index 0, and the rest use
 * index 1 and are shown only when showDisanledStar is set.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tournament
{
    public class TournamentStarsView : MonoBehaviour
    {
        public Image[] stars;
        public Sprite[] starSprites;
        public bool showDisanledStar;

        public void SetStars(int star)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].sprite = starSprites[i < star ? 0 : 1];
                stars[i].enabled = i < star || showDisanledStar;
            }
        }
    }
}
