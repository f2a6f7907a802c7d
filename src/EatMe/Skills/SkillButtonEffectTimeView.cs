/*
 * Shows a skill's remaining effect time as a whole-second label and a radial fill that drains from
 * 1 to 0, driven by a per-frame coroutine. StartEffect restarts the countdown and StopEffect hides
 * the view. IsSkillTimerRunning reads true until the timer reaches 0.
 */
using System.Collections;
using BranoVex.Util.TaskManager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Skills
{
    public class SkillButtonEffectTimeView : MonoBehaviour
    {
        public Image fillAmountImage;
        public TextMeshProUGUI timeText;

        private RepeatableTask countDownTask;
        private Coroutine countDownCoroutine;
        private float timeInSec = 0, timer = 0;
        private float fillAmountValue = 0;

        public bool IsSkillTimerRunning
        {
            get
            {
                return timer > 0;
            }
        }

        private void Awake()
        {
            StopEffect();
        }

        public void StartEffect(float effectTimeInSec)
        {
            // A non-positive duration hides the object and starts no countdown. A positive one
            // activates the object first, which Unity requires before StartCoroutine.
            var _gameobjectIsActive = effectTimeInSec > 0;
            gameObject.SetActive(_gameobjectIsActive);
            timeInSec = timer = effectTimeInSec;
            fillAmountValue = _gameobjectIsActive ? 1 : 0;
            UpdateView();
            ClearTask();
            if (_gameobjectIsActive)
            {
                countDownCoroutine = StartCoroutine(StartCountdown());
            }
        }

        public void StopEffect()
        {
            timer = 0;
            ClearTask();
            gameObject.SetActive(false);
        }

        private void ClearTask()
        {
            if(countDownTask != null) {
                countDownTask.Cancel();
                countDownTask = null;
            }

            if (countDownCoroutine != null)
            {
                // Stops every coroutine on this component, not only the countdown.
                StopAllCoroutines();
                countDownCoroutine = null;
            }
        }

        private void UpdateView()
        {
            // The "0" format rounds to whole seconds, so 2.6 shows as 3.
            timeText.text = timer.ToString("0");
            fillAmountImage.fillAmount = fillAmountValue;
        }

        private IEnumerator StartCountdown()
        {
            while (timer > 0)
            {
                timer -= Time.deltaTime;
                timer = Mathf.Max(timer, 0);
                // This is the fraction of the starting time that is left: with timeInSec 10 and
                // timer 2.5 the fill is 0.25.
                fillAmountValue = timer/timeInSec;
                UpdateView();
                yield return null;
            }
        }
    }
}
