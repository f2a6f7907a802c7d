/*
 * Sets a localized time-up caption on wake, and shows or hides its panel through a canvas group's
 * alpha, interactable and raycast flags.
 */
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.GameOver
{
	public class GameOverAnimationSubView : MonoBehaviour {
		public CanvasGroup canvasGroup;
		public Text timeupText;
		// Use this for initialization
		void Awake () {
			timeupText.text = SmartLocalization.LanguageManager.Instance.GetTextValue("timeup");
		}

		public void SetActive(bool flag)
		{
			canvasGroup.alpha = flag ? 1 : 0;
			canvasGroup.interactable = flag;
			canvasGroup.blocksRaycasts = flag;
		}
	}
}
