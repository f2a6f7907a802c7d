/*
 * Pulses the fish sprite between two colors; |sin(10t)| repeats about every 0.31 s.
 */
using UnityEngine;


namespace EatMe.Skills
{
    public class EffectSuicideFish : MonoBehaviour 
    {
        public Color MinColor;
        public Color MaxColor;

        private SpriteRenderer _fishSprite;

        private void Start()
        {
            _fishSprite = GetComponent<SpriteRenderer>();
        }

        private void Update ()
        {
            _fishSprite.color = Color.Lerp(MinColor, MaxColor, Mathf.Abs(Mathf.Sin(Time.time * 10)));
        }
    }
}
