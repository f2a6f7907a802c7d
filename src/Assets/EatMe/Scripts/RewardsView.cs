/*
 * Shows current and next gold and card totals, and counts each one up from a previous value to a
 * new one. Each public Increase method stores its target in a field and starts a coroutine that
 * eases the label toward that target frame by frame. StopAllAnimations cancels every running count
 * and writes the stored targets straight into the labels. Gold labels show plain numbers, card
 * labels add an "x" suffix, and the next-reward labels add a "+ " prefix.
 */
using System.Collections;
using TMPro;
using UnityEngine;

namespace Assets.EatMe.Scripts
{
    public class RewardsView : MonoBehaviour
    {
        public GameObject CoinsRewardGameObject;

        [Header( "UI References" )]
        [SerializeField] private TextMeshProUGUI currentGoldsText;
        [SerializeField] private TextMeshProUGUI currentCardsText;
        [SerializeField] private TextMeshProUGUI nextGoldsText;
        [SerializeField] private TextMeshProUGUI nextCardsText;

        [Header( "Animation Positions" )]
        [SerializeField] private Transform startGoldIconTransform;
        [SerializeField] private Transform endGoldIconTransform;

        /// <summary>
        /// Used both as the delay before a count starts and as the timer's starting value, so a
        /// count is already 0.1 seconds along on its first frame.
        /// </summary>
        private const float ANIMATION_START_TIME = 0.1f;
        private const float ANIMATION_DELAY_TIME = 0.1f;
        /// <summary>
        /// Minimum step count for a count's duration: even a small increase takes at least 10 ×
        /// ANIMATION_DELAY_TIME = 1 second.
        /// </summary>
        private const int MAX_FLYING_COIN_AND_SHELL = 10;

        /// <summary>
        /// Targets of the latest Increase calls, kept so that StopAllAnimations can jump the labels
        /// to their final values.
        /// </summary>
        private int nextCardsValue;
        private int currentCardsValue;
        private int nextGoldsValue;
        private int currentGoldsValue;

        public string CurrentGoldsText
        {
            get {
                return currentGoldsText.text;
            }
            set {
                currentGoldsText.text = value;
            }
        }
      
        public string CurrentCardsText
        {
            get {
                return currentCardsText.text;
            }
            set {
                currentCardsText.text = value;
            }
        }

        public string NextGoldsText
        {
            get {
                return nextGoldsText.text;
            }
            set {
                nextGoldsText.text = value;
            }
        }

        public string NextCardsText
        {
            get {
                return nextCardsText.text;
            }
            set {
                nextCardsText.text = value;
            }
        }
      
        /// <summary>
        /// The target is stored before the coroutine starts, so a later StopAllAnimations shows it
        /// even if the count never ran.
        /// </summary>
        public void IncreaseCurrentGoldsAnimation( int previousValue, int nextValue )
        {
          currentGoldsValue = nextValue;
          StartCoroutine( IncreaseCurrentGoldsTextAnimation( previousValue, nextValue ) );
        }

        public void IncreaseNextGoldsAnimation( int previousValue, int nextValue )
        {
          nextGoldsValue = nextValue;
          StartCoroutine( IncreaseNextGoldsTextAnimation( previousValue, nextValue ) );
        }

        public void IncreaseNextCardsAnimation( int previousValue, int nextValue )
        {
          nextCardsValue = nextValue;
          StartCoroutine( IncreaseNextCardsTextAnimation( previousValue, nextValue ) );
        }

        public void IncreaseCurrentCardsAnimation( int previousValue, int nextValue )
        {
          currentCardsValue = nextValue;
          StartCoroutine( IncreaseCurrentCardsTextAnimation( previousValue, nextValue ) );
        }

        public void StopAllAnimations()
        {
          StopAllCoroutines();
          // When every target is zero, the labels are left as they are instead of being
          // overwritten with zeros.
          if ( nextGoldsValue > 0 || currentGoldsValue > 0 || nextCardsValue > 0 || currentCardsValue > 0 )
          {
            NextGoldsText    = "+ " + nextGoldsValue;
            CurrentGoldsText = currentGoldsValue.ToString();

            NextCardsText    = "+ " + nextCardsValue + "x";
            CurrentCardsText = currentCardsValue + "x";
          }
        }

        /// <summary>
        /// Counts the current gold label from previousValue to nextValue; the other three routines
        /// follow the same steps and differ only in label and format.
        /// </summary>
        private IEnumerator IncreaseCurrentGoldsTextAnimation( float previousValue, float nextValue )
        {
          yield return new WaitForSeconds( ANIMATION_START_TIME );
          float timer = ANIMATION_START_TIME;
          // Duration is the larger of the difference and 10, times 0.1 seconds: going from 0 to 25
          // runs 2.5 seconds, while going from 3 to 5 uses 10 and runs 1 second.
          float time  = Mathf.Max( nextValue - previousValue, MAX_FLYING_COIN_AND_SHELL ) * ANIMATION_DELAY_TIME;
          do
          {
            timer  += Time.deltaTime;
            float ratio = timer / time;
            // previousValue is overwritten with each result, so every frame covers a growing
            // fraction of the remaining gap and the count slows as it nears the target. Lerp
            // clamps the ratio, so once timer reaches time the value equals nextValue.
            previousValue   = Mathf.Lerp( previousValue, nextValue, ratio );
            currentGoldsText.text = Mathf.FloorToInt( previousValue ).ToString();

            // Once the floored value is one below the target, the label snaps to nextValue and the
            // loop ends; going from 4 to 5, this happens on the first frame.
            if ( Mathf.FloorToInt( previousValue ) == nextValue - 1 )
            {
              currentGoldsText.text = Mathf.FloorToInt( nextValue ).ToString();
              break;
            }

            yield return null;
          } while ( timer < time );
        }

        /// <summary>
        /// Same count for the next-gold label, shown with a "+ " prefix.
        /// </summary>
        private IEnumerator IncreaseNextGoldsTextAnimation( float previousValue, float nextValue )
        {
          yield return new WaitForSeconds( ANIMATION_START_TIME );
          float timer = ANIMATION_START_TIME;
          float time  = Mathf.Max( nextValue - previousValue, MAX_FLYING_COIN_AND_SHELL ) * ANIMATION_DELAY_TIME;
          do
          {
            timer  += Time.deltaTime;
            float ratio = timer / time;
            previousValue = Mathf.Lerp( previousValue, nextValue, ratio );
            nextGoldsText.text = "+ " + Mathf.FloorToInt( previousValue ).ToString(); ;

            if ( Mathf.FloorToInt( previousValue ) == nextValue - 1 )
            {
              nextGoldsText.text = "+ " + Mathf.FloorToInt( nextValue ).ToString();
              break;
            }

            yield return null;
          } while ( timer < time );
        }

        /// <summary>
        /// Same count for the current-cards label, shown with an "x" suffix.
        /// </summary>
        private IEnumerator IncreaseCurrentCardsTextAnimation( float previousValue, float nextValue )
        {
          yield return new WaitForSeconds( ANIMATION_START_TIME );
          float timer = ANIMATION_START_TIME;
          float time  = Mathf.Max( nextValue - previousValue, MAX_FLYING_COIN_AND_SHELL ) * ANIMATION_DELAY_TIME;
          do
          {
            timer  += Time.deltaTime;
            float ratio = timer / time;
            previousValue = Mathf.Lerp( previousValue, nextValue, ratio );
            currentCardsText.text = Mathf.FloorToInt( previousValue ) + "x";

            if ( Mathf.FloorToInt( previousValue ) == nextValue - 1 )
            {
              currentCardsText.text = Mathf.FloorToInt( nextValue ) + "x";
              break;
            }

            yield return null;
          } while ( timer < time );
        }

        /// <summary>
        /// Same count for the next-cards label, with both the "+ " prefix and the "x" suffix.
        /// </summary>
        private IEnumerator IncreaseNextCardsTextAnimation( float previousValue, float nextValue )
        {
          yield return new WaitForSeconds( ANIMATION_START_TIME );
          float timer = ANIMATION_START_TIME;
          float time  = Mathf.Max( nextValue - previousValue, MAX_FLYING_COIN_AND_SHELL ) * ANIMATION_DELAY_TIME;
          do
          {
            timer  += Time.deltaTime;
            float ratio = timer / time;
            previousValue = Mathf.Lerp( previousValue, nextValue, ratio );
            nextCardsText.text = "+ " + Mathf.FloorToInt( previousValue ) + "x";

            if ( Mathf.FloorToInt( previousValue ) == nextValue - 1 )
            {
              nextCardsText.text = "+ " + Mathf.FloorToInt( nextValue ) + "x";
              break;
            }

            yield return null;
          } while ( timer < time );
        }
    }
}
