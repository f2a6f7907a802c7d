/*
 * Shows lives as a grid of heart icons: Initialize builds one solid heart per life, and
 * UpdateLivesBarView then breaks hearts from the first one onward, one every 0.2 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.EatMe.Scripts
{
    public class LivesBarView : GridView<HeartIcon, int>
    {
        private const float CUT_ANIMATION_SPEED = 0.2f;

        public void UpdateLivesBarView(int lives)
        {
            // Stops a running break sequence so that two sequences never step through the hearts
            // at the same time.
            StopAllCoroutines();
            StartCoroutine(UpdateLivesBarViewRoutine(lives));
        }

        public void Initialize(int lives)
        {
            var livesCount = new int[lives];
            UpdateGrid(livesCount);
        }

        protected override void UpdateItem(HeartIcon item, int data)
        {
            item.SolidIdle();
        }

        private IEnumerator UpdateLivesBarViewRoutine(int lives)
        {
          // Breaks hearts 0 to lives-1, so lives must not exceed the number of hearts in list.
          for ( int i = 0; i < lives; i++ )
          {
            list[i].HeartBreak();
            yield return new WaitForSeconds( CUT_ANIMATION_SPEED );
          }
        }
    }
}
