/*
 * Pulses a skill button highlight while a skill is active: StartEffect shows the object, Update
 * scales it between 0 and 1, and StopEffect shrinks it to zero and hides it.
 */
using UnityEngine;

namespace EatMe.Skills
{
    public class ActiveSkillButtonEffect : MonoBehaviour
    {
        private const float minScale = 0f;
        private const float maxScale = 1f;

        private bool isSkillActivated;

        public bool IsSkillActivated
        {
            get
            {
                return isSkillActivated;
            }
        }

        /// <summary>
        /// Starts hidden at zero scale, because isSkillActivated is false until StartEffect is
        /// called.
        /// </summary>
        private void Awake()
        {
            Reset();
            this.gameObject.SetActive(isSkillActivated);
        }

        private void Update()
        {
            if (isSkillActivated)
            {
                // |sin(3t)| repeats about every 1.05 seconds; at t = 0.5 it is about 1, which
                // gives full size.
                float scale = Mathf.Lerp(minScale, maxScale, Mathf.Abs(Mathf.Sin(Time.time * 3.0f)));
                this.transform.localScale = new Vector2(scale, scale);
            }
        }

        public void Reset()
        {
            this.transform.localScale = Vector3.zero;
        }

        public void StartEffect()
        {
            isSkillActivated = true;
            this.gameObject.SetActive(isSkillActivated);
        }

        public void StopEffect()
        {
            Reset();
            isSkillActivated = false;
            this.gameObject.SetActive(isSkillActivated);
        }
    }
}
