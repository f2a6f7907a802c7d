/*
 * Base for the welcome-back tutorial pages. The owner passes the current page to StartTutorial,
 * which the base ignores, and each subclass starts StartAnimation on its own page. The animation
 * raises OnPageAnimationCompleted when it ends; the default one waits one frame first.
 */
using System;
using System.Collections;
using EatMe.FishBowl;
using EatMe.FishCollection;
using EatMe.GameData;
using EatMe.Util;
using BranoVex.Util;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tutorial {
	public class WelcomeBackTutorialPage : BasicView {
		public event Action OnPageAnimationCompleted;

		public virtual void StartTutorial(int currentPage) { }
		virtual protected void StartTutorial() {
			StartCoroutine(StartAnimation());
		}

		virtual protected IEnumerator StartAnimation() {
			yield return null;
			PageAnimationCompleted();
		}

		virtual protected void PageAnimationCompleted() {
			if (OnPageAnimationCompleted != null) {
				OnPageAnimationCompleted();
			}
		}
	}
}
