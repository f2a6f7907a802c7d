/*
 * Plays a three-page animated tutorial in a popup. Showing the view loads a Piranha fish icon and
 * starts page 0, and each page runs one coroutine that ends in OnAnimationDone, which reveals the
 * OK button. OK advances through pages 0 and 1, and on page 2 it raises OnRequestClosePopup for
 * the owning controller. The pages share bubbleImage, foodPanel and the fish icon's scale, so a
 * later page picks up whatever an earlier one left behind.
 */
using System;
using System.Collections;
using EatMe.Character;
using EatMe.Util;
using BranoVex.Util;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

namespace EatMe.Tutorial.ChestAndCoin {
	public class ChestAndCoinTutorialPopupView : BasicView {
		public event Action OnRequestClosePopup;

		public Text titleText, okText;
		public Button okBtn;
		public FishIcon fishIcon;

		public Transform foodFrom, foodTo, foodPanel;
		public Image bubbleImage;
		public Sprite[] bubbleSprites;
		public Transform bubbleFrom, bubbleTo;


		int pageIndex = 0;

		const string TITLE_KEY_FORMAT = "CHEST_N_COIN_TUT_TITLE_{0}";

		void Awake() {
			okBtn.onClick.AddListener(OnOKClicked);
			okText.text = GetLocalization("OK");
		}

		void StartPage(int page) {
			// Hidden first so the player cannot skip ahead while a page is still animating.
			okBtn.gameObject.SetActive(false);

			pageIndex = page;
			// The key follows the page index, so pages 0 to 2 need titles with suffixes 0, 1 and
			// 2.
			titleText.text = GetLocalization(string.Format(TITLE_KEY_FORMAT, pageIndex));

			switch (pageIndex) {
				case 0:
					StartCoroutine(Page1());
					break;
				case 1:
					StartCoroutine(Page2());
					break;
				case 2:
					StartCoroutine(Page3());
					break;
				default:
					break;
			}
		}

		void OnOKClicked() {
			// Pages 0 and 1 move forward; page 2 asks to close instead.
			if (pageIndex < 2) {
				StartPage(pageIndex + 1);
			}
			else if (OnRequestClosePopup != null) {
				OnRequestClosePopup();
			}
		}

		public override void SetActive(bool flag) {
			base.SetActive(flag);

			if (flag) {
				fishIcon.SetFish(FishType.Piranha);
				StartPage(0);
			}
			else {
				fishIcon.UnloadFishIcon();
			}
		}

		void OnAnimationDone() {
			okBtn.gameObject.SetActive(true);
		}

		/// <summary>
		/// The food slide starts at 1 s and runs 4.5 s. The ten eats start at 3 s, 0.25 s apart, so
		/// they finish at 5.5 s just as the slide ends, and the fish scale climbs from 2 to 3 in
		/// 0.1 steps.
		/// </summary>
		IEnumerator Page1() {
			bubbleImage.sprite = bubbleSprites[ 0 ];
			bubbleImage.enabled = true;
			fishIcon.transform.localScale = Vector3.one * 2f;

			ResetTransform(bubbleImage.transform, bubbleFrom);
			ResetTransform(foodPanel, foodFrom);

			yield return new WaitForSeconds(1.0f);

			StartCoroutine(TweenTransform(foodPanel, foodFrom, foodTo, 4.5f));
			yield return new WaitForSeconds(2.0f);

			for (int i = 0; i < 10; ++i) {
				fishIcon.PlayEatAnimation();
				yield return new WaitForSeconds(0.125f);
				fishIcon.transform.localScale += Vector3.one * 0.1f;
				yield return new WaitForSeconds(0.125f);
			}

			OnAnimationDone();
		}

		IEnumerator Page2() {
			yield return StartCoroutine(BubblePop(0.5f));

			OnAnimationDone();
		}

		IEnumerator Page3() {
			// The slide runs 1 s, but OK appears after 0.65 s without waiting for it.
			StartCoroutine(TweenTransform(bubbleImage.transform, bubbleFrom, bubbleTo, 1.0f));
			yield return new WaitForSeconds(0.65f);

			fishIcon.PlayEatAnimation();

			OnAnimationDone();
		}

		IEnumerator BubblePop(float time) {
			float timer = 0.0f;
			// Each sprite gets an equal share of the time; with 0.5 s and 4 sprites each lasts
			// 0.125 s, so a timer of 0.3 gives index 2.
			float timePerFrame = time / bubbleSprites.Length;
			int idx = 0;

			while (timer < time) {
				timer += Time.deltaTime;

				idx = Mathf.FloorToInt(timer / timePerFrame);

				// The last pass always has timer at or past time, so the index runs off the end
				// and the bubble finishes hidden.
				bubbleImage.sprite = idx < bubbleSprites.Length ? bubbleSprites[ idx ] : null;
				bubbleImage.enabled = bubbleImage.sprite != null;

				yield return null;
			}
		}

		IEnumerator TweenTransform(Transform target, Transform from, Transform to, float time) {
			float timer = 0.0f;
			float ratio = 0.0f;

			while (timer < time) {
				timer += Time.deltaTime;
				ratio = timer / time;

				// On the last frame ratio can pass 1; Vector3.Lerp clamps it, so the target lands
				// exactly on to.
				target.localPosition = Vector3.Lerp(from.localPosition, to.localPosition, ratio);
				target.localScale = Vector3.Lerp(from.localScale, to.localScale, ratio);

				yield return null;
			}
		}

		void ResetTransform(Transform target, Transform reset) {
			target.localPosition = reset.localPosition;
			target.localScale = reset.localScale;
		}
	}
}
