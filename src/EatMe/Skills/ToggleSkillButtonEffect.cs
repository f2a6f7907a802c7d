/*
 * Pulses a skill-button highlight while toggled on. StartEffect shows it, Update scales it between
 * 0 and 1 each frame, and StopEffect hides it and collapses it to zero scale.
 */
using UnityEngine;
using UnityEngine.UI;
namespace EatMe.Skills
{
    public class ToggleSkillButtonEffect : MonoBehaviour
    {
        private const float minScale = 0, maxScale = 1;
        private bool isToggleActive = false;
        public bool IsToggleActive
        {
            get
            {
                return isToggleActive;
            }
        }

        private void Awake()
        {
            Reset();
            gameObject.SetActive(isToggleActive);
        }

        private void Update()
        {
            if (isToggleActive)
            {
                // |sin(time)| repeats every π seconds, so the scale grows from 0 to 1 and back
                // about every 3.14 s.
                var scale = Mathf.Lerp(minScale, maxScale, Mathf.Abs(Mathf.Sin(Time.time)));
                transform.localScale = new Vector2(scale, scale);
            }
        }

        public void Reset()
        {
            transform.localScale = Vector3.zero;
        }

        public void StartEffect()
        {
            isToggleActive = true;
            gameObject.SetActive(isToggleActive);
        }

        public void StopEffect()
        {
            isToggleActive = false;
            gameObject.SetActive(isToggleActive);
            Reset();
        }
    }
}
